/*
 * Returns string parameters as key-value pairs for a given banner position.
 */
using System.Collections.Generic;
using Meldabex.Core.Models;

namespace Meldabex.Core.Services
{
    public interface IAdService
    {
        Dictionary<string, string> Parameters(AFBannerPosition position);
    }
}
