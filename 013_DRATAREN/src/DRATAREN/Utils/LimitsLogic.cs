/*
 * Turns a list of diagram entries into stored region data. For each entry, the diagram file named
 * after its DiagramFilenameId is loaded, and each fill style id yields a region. That region's
 * corners are flattened into CornerPoints and labeled with the fill theme description from the
 * style file. Entries that throw are printed and skipped, equal entries are kept once, and the
 * rest are added and saved in one SaveChangesAsync call.
 */
using Microsoft.EntityFrameworkCore;

namespace DRATAREN.Utils;

using GalreVel;
using Tordalio;
using DRATAREN.DbContexts;
using DRATAREN.DTOs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

public static class LimitsLogic
{
    private static string GetPathToDiagramFile(string fileName)
    {
        return Path.Combine(GlobalOptions.PathToLimitsDirectory, fileName);
    }

    private static FillColorTheme GetFillStyles(int fillStyleId)
    {
        LimitDiagramSettings limitDiagramSettings = new LimitDiagramSettings();
        FillColorTheme fillColorTheme = new FillColorTheme();

        // The style file is reloaded for every region; if it fails to load, the new FillColorTheme
        // is returned unchanged.
        string path = GetPathToDiagramFile("LimitEditor.style");
        if (limitDiagramSettings.LoadStyleFile(path))
        {
            fillColorTheme = limitDiagramSettings.Style.GetFillTheme(fillStyleId);
        }

        return fillColorTheme;
    }

    private static CustomDiagramRegion CreateDiagramRegion(DiagramSupport diagramSupport, int fillStyleId, DiagramRegion diagramRegion, List<CornerPoint> cornerPoints)
    {
        var fillStyles = GetFillStyles(fillStyleId);
        CustomDiagramRegion? customDiagramRegion = new CustomDiagramRegion(fillStyles.Description, cornerPoints);
        return customDiagramRegion;
    }

    private static void CreateDiagramRegions(DiagramSupport diagramSupport, List<int> fillStyleIds, out List<CustomDiagramRegion> customDiagramRegions)
    {
        customDiagramRegions = new List<CustomDiagramRegion>();

        foreach (int fillStyleId in fillStyleIds)
        {
            DiagramRegion diagramRegion = diagramSupport.GetRegionCorners(fillStyleId);
            var cornerPoints = GetCornerPoints(diagramRegion);
            CustomDiagramRegion? customDiagramRegion = CreateDiagramRegion(diagramSupport, fillStyleId, diagramRegion, cornerPoints);
            if (customDiagramRegion != null)
            {
                customDiagramRegions.Add(customDiagramRegion);
            }
        }
    }

    /// <summary>
    /// Each source point carries parallel X and Y arrays that are zipped by index: X [1,2] with Y
    /// [5,6] gives (1,5) and (2,6). A length mismatch throws, and the caller then skips that
    /// diagram.
    /// </summary>
    private static List<CornerPoint> GetCornerPoints(DiagramRegion diagramRegion)
    {
        var result = new List<CornerPoint>();
        foreach (var point in diagramRegion.Points)
        {
            if (point.X.Count() != point.Y.Length)
            {
                throw new Exception("Error: Did not expect this format of Corner Point.");
            }

            for (var i = 0; i < point.X.Length; i++)
            {
                result.Add(new CornerPoint(point.X[i], point.Y[i]));
            }
        }

        return result;
    }

    public static async Task GenerateSQLiteDiagramDB(List<DiagramData> diagramDataList, LimitsDbContext limitsDbContext)
    {
        // Uses DiagramData equality, so a later entry equal to an earlier one is not added and
        // only the first is saved.
        var hashset= new HashSet<DiagramData>();
        foreach (var diagramData in diagramDataList)
        {
            try
            {
                var diagramSupport = InitializeDiagramSupport(diagramData);
                var fillStyles = diagramSupport.GetFillStyles(true);
                CreateDiagramRegions(diagramSupport, fillStyles, out List<CustomDiagramRegion>? customDiagramRegions);
                diagramData.CustomDiagramRegions = customDiagramRegions;
                hashset.Add(diagramData);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        await SaveDiagramToSqlLite(hashset, limitsDbContext);
    }

    private static async Task SaveDiagramToSqlLite(HashSet<DiagramData> diagramRegions,
        LimitsDbContext limitsDbContext)
    {
        foreach (var diagramRegion in diagramRegions)
        {
            await limitsDbContext.DiagramData.AddAsync(diagramRegion);
        }

        // One save covers all tracked rows; a unique index conflict throws here and reaches the
        // caller uncaught.
        await limitsDbContext.SaveChangesAsync();
    }

    private static DiagramSupport InitializeDiagramSupport(DiagramData diagramData)
    {
        var filePath = GetPathToDiagramFile(diagramData.DiagramFilenameId + ".diagram");
        DiagramSupport diagramSupport = new();
        diagramSupport.LoadDiagramFile(filePath);
        return diagramSupport;
    }
}
