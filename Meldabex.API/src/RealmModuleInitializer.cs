/*
 * Registers CacheModel and RequestModel as Realm's default schema types. Preserve keeps Initialize
 * from being removed by linker trimming.
 */
using Realms;
using Realms.Schema;
using Meldabex.API.Services.ApiCache;

internal class RealmModuleInitializer
{
    [Preserve]
    public static void Initialize()
    {
        RealmSchema.AddDefaultTypes(new[]
        {
            typeof(CacheModel),
            typeof(RequestModel),
        });
    }
}
