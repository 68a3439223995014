/*
 * Shows an update dialog at most once per instance, and only on odd start counts. It fetches the
 * latest version through the version service, compares it with the installed version, and calls
 * the platform's ShowDialog only when the fetched one is newer.
 */
using Microsoft.Maui.ApplicationModel;
using Meldabex.API.Services; 

namespace Meldabex.Core.Services.Implementation;

/// <summary>
/// Базовый класс для сервиса, отображающего диалог о необходимости обновления
/// Платформо-зависимая реализация должна переопределить метод ShowDialog()
/// </summary>
public abstract class BaseVersionDialogService : IVersionDialogService
{
    private readonly IVersionService _versionService;

    private bool _wasShown;
    
    public BaseVersionDialogService(IVersionService versionService)
    {
        _versionService = versionService;
    }
    
    public async Task ShowIfNeeded()
    {
        // Even counters such as 4 skip the check, so it runs on every other launch.
        if (_wasShown || AppSettings.StartCounter%2 == 0)
            return;

        string? version = await GetVersionString();

        if (version.IsNullOrEmtpy())
            return;
        
        var currVersion = VersionTracking.CurrentVersion;

        if (!Version.TryParse(version, out var dbVersion) || !Version.TryParse(currVersion, out var appVersion))
            return;
        
        // Continues only when CompareTo gives 1, meaning the fetched version is later, e.g. 1.3
        // against installed 1.2.
        if (dbVersion.CompareTo(appVersion) != 1)
            return;

        // Set before showing, so later calls on this instance return early.
        _wasShown = true;

        ShowDialog();
    }

    protected async Task<string?> GetVersionString()
    {
        try
        {
            var vrs = await _versionService.GetActualAppVersion();

            return vrs.Version;
        }
        catch (Exception)
        {
        }

        // Any service exception ends here as null, which ShowIfNeeded treats as nothing to show.
        return null;
    }

    protected abstract void ShowDialog();
}
