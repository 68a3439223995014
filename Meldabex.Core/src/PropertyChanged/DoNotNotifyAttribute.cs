/*
 * Declares an empty, sealed, assembly-internal marker attribute in the PropertyChanged namespace.
 */
namespace PropertyChanged;

sealed class DoNotNotifyAttribute : Attribute { }
