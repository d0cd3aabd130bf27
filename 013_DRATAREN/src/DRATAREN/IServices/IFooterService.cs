/*
 * Builds footer content for a user: a version-history string list and a disclaimer.
 */
using DRATAREN.DTOs;
using System.Collections.Generic;
using Tordalio;

namespace DRATAREN.IServices
{
    public interface IFooterService
    {
        List<string> GenerateVersionHistory(UserData user);

        DisclaimerDto GenerateDisclaimer(UserData user);
    }
}
