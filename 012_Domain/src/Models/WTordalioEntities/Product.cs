/*
 * Flat holder of product columns with no logic; integer columns use int? so an absent value stays
 * distinct from zero, and text columns use string? so an absent value stays distinct from an empty
 * string.
 */
namespace Domain.Models.WTordalioEntities;

/// <summary>
/// Represents the 'Product' info class.
/// Data stored in *.xml files derived from the WTordalioDB.MDB file.
/// </summary>
/// <remarks> All nullable columns of 'Product' are preserved as nullable.</remarks>
public class Product
{
    /// <summary>
    /// Comprid, Software and Timestamp are int? here, while ProductMask declares them as required
    /// int, so copying them across needs a value for each null.
    /// </summary>
    public int? Comprid { get; set; }
    public string? Modul { get; set; }
    /// <summary>
    /// Together with Comprid, Name0 forms the key that ProductMaskPk builds for a ProductMask.
    /// </summary>
    public string? Name0 { get; set; }
    public string? Limitclass { get; set; }
    public string? Serienid { get; set; }
    public string? Prodgrp { get; set; }
    public string? Name8 { get; set; }
    public string? Name9 { get; set; }
    public int? Software { get; set; }
    public string? Edition { get; set; }
    public string? Notedition { get; set; }
    public string? Usergrp { get; set; }
    public string? Minitool { get; set; }
    public int? Website { get; set; }
    public string? Wswhitelist { get; set; }
    public string? Wsblacklist { get; set; }
    public string? Archiv { get; set; }
    public string? Deleted { get; set; }
    public int? Timestamp { get; set; }
    public int? Mot { get; set; }
    /// <summary>
    /// Series is plain text here, not the Series enum that ValidComprKindSeriesCombinations uses
    /// for PlatformSeries.
    /// </summary>
    public string? Series { get; set; }
    /// <summary>
    /// Typed as string like ValidComprKindSeriesCombinations.ComprKind, whose MatchesExpression
    /// compares with ==, so the text must agree exactly, including case.
    /// </summary>
    public string? Comprkind { get; set; }

    public string? Old { get; set; }
    public string? Dll { get; set; }
    public string? Info { get; set; }
    public string? Extra { get; set; }
    /// <summary>
    /// One nullable text column per refrigerant; values are kept as raw text and are not parsed or
    /// validated here.
    /// </summary>
    public string? R12 { get; set; }
    public string? R448a { get; set; }
    public string? R449a { get; set; }
    public string? R450a { get; set; }
    public string? R452b { get; set; }
    public string? R454b { get; set; }
    public string? R454c { get; set; }
    public string? R455a { get; set; }
    public string? R32 { get; set; }
    public string? R513a { get; set; }
    public string? R22 { get; set; }
    public string? R134a { get; set; }
    public string? R502 { get; set; }
    public string? R404a { get; set; }
    public string? R507a { get; set; }
    public string? R717 { get; set; }
    public string? R407c { get; set; }
    public string? R410a { get; set; }
    public string? R744 { get; set; }
    public string? R290 { get; set; }
    public string? R1270 { get; set; }
    public string? R407a { get; set; }
    public string? R407f { get; set; }
    public string? R1234yf { get; set; }
    public string? R1234ze { get; set; }
    public string? R515b { get; set; }

    /// <summary>
    /// Opmode stays raw text; nothing in this class converts it to OperatingMode.
    /// </summary>
    public string? Opmode { get; set; }
    public int? Cr { get; set; }
    public int? CrsteplessMin { get; set; }
    public string? Seriepar { get; set; }
    public int? Fcmin { get; set; }
    public int? Fcmax { get; set; }
    public int? Pfan50Hz { get; set; }
    public int? Pfan60Hz { get; set; }
    public string? Notfor { get; set; }
    public string? Onlyfor { get; set; }
    public string? Foto { get; set; }
    public string? Draw { get; set; }
    public string? DrawOptional { get; set; }
    public string? Cad2dId { get; set; }
    public string? Cad3dId { get; set; }
    public string? Techdata { get; set; }
    /// <summary>
    /// The document columns, like the photo, drawing and CAD id columns above, reappear with the
    /// same names and types in ProductMask.
    /// </summary>
    public string? Docp50 { get; set; }
    public string? Docp50usa { get; set; }
    public string? Docp60 { get; set; }
    public string? Docp60usa { get; set; }
    public string? Docb { get; set; }
    public string? Doch { get; set; }
    public string? Doce { get; set; }
    public string? Docc { get; set; }
    public string? Docv { get; set; }
    public string? Docw { get; set; }
    public string? Doci { get; set; }
    public string? Docgrp { get; set; }
    public string? Explo { get; set; }
    public string? Eparts { get; set; }
    public string? Iqmodulset { get; set; }
    /// <summary>
    /// Last column; ProductMask declares the same nullable int.
    /// </summary>
    public int? Cmrc02CombiGroupId { get; set; }
}
