// Stand-in for Realm (not served here): the base class of stored models.
namespace Realms
{
    /// <summary>
    /// Base of the classes a Realm stores. Their public properties are what is saved.
    /// </summary>
    public abstract class RealmObject
    {
    }
}
