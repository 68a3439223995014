/*
 * Contract with one awaitable method; implementers decide whether the version dialog is shown.
 */
namespace Meldabex.Core.Services;
public interface IVersionDialogService
{
    Task ShowIfNeeded();
}
