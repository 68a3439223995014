/*
 * Declares a marker attribute with no members in the PropertyChanged namespace.
 */
using System;

namespace PropertyChanged;

internal sealed class DoNotNotifyAttribute : Attribute { }
