using System;
namespace Tordalio
{
    #region Bitzerrechner

    /// <summary>
    /// Enumaration aller Module des Bitzerrechners
    /// </summary>
    [Serializable]
    public enum enModulID
    {
        /// <summary>
        /// This enum is marked Serializable, so stored or transmitted values depend on these
        /// numbers. Keep each number fixed, and give new modules unused values.
        /// </summary>
        VELVORA = 1100,//Bitzerrechner Semi-Sehermetisch
        OHK = 1200,//Bitzerrechner offen
        OHF = 1250,//Bitzerrechner Offen und wassergekühlt
        SHK = 1300,//Bitzerrechner ölfrei
        ZOK = 1400,
        HSC = 1500,
        HS = 1600,//HS Serien
        OS = 1700,//OSK/OSHA
        CS = 1800,//CSH/CSW
        HELICOM = 1850, //HELICOM
        ESC = 1900, //ESC
        LH = 5100, //LH series
        LSH = 5300, //LSH series
        /// <summary>
        /// Values 6101 to 6107 follow directly after 6100. A new entry in this block needs a number
        /// outside that run, or it will collide.
        /// </summary>
        WV = 6100,
        ACC_FS = 6101,
        ACC_CP = 6102,
        ACC_OA = 6103,
        ACC_OC = 6104,
        ACC_WV = 6105,
        ACC_FI = 6106,
        ACC_IQ = 6107,
        ACP = 7000,
        CO2 = 8000,
        SQD = 9000,
        REPORT = 9001,
        SMARTUBE = 9002,
        AWA = 9003,
        CO2GasCooler = 9004,
        // Modules that 002_Tordalio and DRATAREN read and no entry above stands for; numbers from 9100 on.
        modAC = 9100,
        modAWBP = 9101,
        modAWBPlow = 9102,
        modBP = 9103,
        modHZ = 9104,
        modICECHILLER = 9105,
        ZystemsTandem = 9106,
        Octans = 9107,
        Omus = 9108,
        OmusVariant = 9109,
        Omutec = 9110,
        Hybreed = 9111,
        Hybreed_BOT = 9112,
        Tandem = 9113,
        EcoFlex = 9114,
        Octagon = 9115,
        TrigoSlimline = 9116,
        TwinPack = 9117,
        TwinPackHigh = 9118,
        ModBus = 9119,
        TWM = 9120,
        TBP = 9121,
        MPAC = 9122,
        LHC = 9123,
        PRS = 9124,
        ID_PAR = 9125,
        ID_IPP = 9126,
        ID_EER = 9127,
        ID_MLT = 9128,
        fcCalPower = 9129,
        fcComprTest = 9130,
        fcMotorEfficiency = 9131,
        Mod_GenericHP = 9132,
        DRV = 9133,
        CaliforniaFan = 9134,
        InventoryList = 9135,
        ModulNH = 9136,
        ModulHN = 9137,
        CO2Prozesskuehler = 9138,
        TechnicalModul_Housing = 9139,
        CSVExport = 9140,
        Housing = 9141,
        HousingTempCond = 9142,
        ProductLinearTempCond = 9143,
        FLH = 9144,
        FLH_Net = 9145,
        EVAP = 9146
    }
    public enum enOpMode
    {
        /// <summary>
        /// Zero is reserved for undefined, so a default-initialized field never looks like a chosen
        /// mode.
        /// </summary>
        undefined = 0,
        Auto = 1,
        Standard = 2,
        Standard1 = 3,
        VELVORA_StdSLA = 4, //standard  SL/A-Series 
        VELVORA_VaricSLB = 5, //variable  SL/B-Series
        VELVORA_CIC = 6, //constant SL/ßB or SL/ßA-Series 
        VELVORA_Booster = 7, //Booster
        VELVORA_BoosterR22 = 8,
        VELVORA_BoosterR404A = 9,

        VELVORA_CO2subcr = 10,
        VELVORA_CO2transcr = 11,
        HSCS_Standard = 12,
        HSCS_ECO = 13,

        HSCS_FU = 14, //Floating Solution
        LHV_eco = 15,
        LHV_quiet = 16,

        VELVORA_RI = 17, //Reversible Ice Bank System

        /// <summary>
        /// Values run without gaps from 0 to 18. Give new modes the next free number instead of
        /// reusing one.
        /// </summary>
        Ejec_Control = 18,

    }
    /// <summary>
    /// Enumaration für die Tordalio Modulserien
    /// </summary>
    public enum enSeries
    {
        /// <summary>
        /// Only Standard has an explicit number. Every later member takes the previous value plus
        /// one. Inserting or reordering lines shifts every value below, so add new series at the
        /// end only.
        /// </summary>
        Standard = 0,
        Auto,
        VELVORA_VARISPEED,
        VELVORA_StdVARISPEED,
        VELVORA_ME,
        VELVORA_EXTFU,
        VELVORA_MEEXTFU,
        OHK_WA,
        HS_HSK,
        HS_HSN,
        OS_OSK,
        OS_OSN,
        OS_OSHA,
        CS_CSH,
        CS_CSW,
        CS_CSVH,
        ESC_ESSerie,
        ESC_ORBIT,
        ESC_ORBITBoreal,
        ESC_ORBITPRO,
        ESC_ELH,
        LH_LH,
        LH_LHZ,
        LH_LHQ,
        LH_LD,
        LH_LHV,
        WV_Seawater,
        VELVORA_TEU,
        ESC_ORBITPlus,
        ESC_ORBITFIT,
        CS_CSVW,
        LH_LHL,
        CS_CSH6,
        CS_CSHP,
        HELICOM_HC,
        WV_P,
        WV_P_Seawater,
        HDV,
        CS_CSH2T,
        /// <summary>
        /// All is numbered by position (39), not by a reserved value. Members added after it get
        /// higher numbers than All.
        /// </summary>
        All,
        SQD,
        DH,
        DM,
        PC,//PremiumCoolerSeries
        ATEX,
        ATEX_Zone2,
        // Series that 002_Tordalio reads and no entry above stands for (appended, see above).
        ESC_BLUE,
        SEAWVariant,
        OMSK,
        Omus610,
        GWS,
        GWH,
        CO2Subcritical,
        CO2Transcritical,
        OCTAGON,
        SemiHermetics,
        E40,
        EcolinePlus,
        S4_10,
        S4_12,
        Stepless_SEMiAB,
        VCH_SERIES,
        CMV_SERIES,
        TANDEM_CHILLER_BOOSTER,
        SHAUC_W_ECO_BOOSTER,
        VMLH_SERIES,
        OCTAGON_2PHP,
        GEO_NATUR_50,
        HEATLINE,
        V_Ammonia,
        PolarBearReSerie,
        BoosterSerie,
        CuPlus_II,
        DLH,
        DLE,
        DLES,
        ZC_CO2,
    }
    /// <summary>
    /// Enumaration für den Applikationstyp für WV-Wärmerückgewinnungswasser-Kondensator-Anwendungen 
    /// </summary>
    public enum enUsageType
    {
        Standard = 0,
        ChillerWC = 1,
        ChillerAC = 2,
        LowTemp = 3,
        MediumTemp = 4,
        HighTemp = 5,
        Auto = 6,
    }
    /// <summary>
    /// Typ des verwendeten Kältemittels bei den internen Berechnungen des MittelTemperatur-SpVerdampfers 
    /// </summary>
    public enum enRefrigerantCT
    {
        /// <summary>
        /// These are the only two values. Zero, and so the default, is BUB.
        /// </summary>
        BUB = 0,
        DEW = 1
    }
    /// <summary>
    /// Enum für unterschiedliche Subcooler 
    /// </summary>
    public enum enSubcMethod
    {
        Standard = 0,
        ECO = 1,
        naturalSC = 2,
        externalSC = 3,
        innerHtEx = 4,
        openFlashV = 5,
        openECO = 6,
        closedEco = 7
    }
    /// <summary>
    /// Spezifiziert die Kältemittelart
    /// </summary>
    public enum enRef
    {
        /// <summary>
        /// Zero is reserved for undefined. The refrigerant numbers run without gaps from 1 to 30,
        /// and new entries should continue from 31.
        /// </summary>
        undefined = 0,
        R12 = 1,
        R22 = 2,
        R134a = 3,
        R502 = 4,
        R404A = 5,
        R507A = 6,
        R717 = 7,
        R407C = 8,
        R410A = 9,
        R744 = 10,
        R290 = 11,
        R1270 = 12,
        R407A = 13,
        R407F = 14,
        R448A = 15,
        R449A = 16,
        R450A = 17,
        R513A = 18,
        R1234ze = 19,
        R1234yf = 20,
        R454B = 21,
        R32 = 22,
        R452B = 23,
        R454C = 24,
        R455A = 25,
        R515B = 26,
        /// <summary>
        /// R507 (27) and R507A (6) are separate members with their own numbers.
        /// </summary>
        R507 = 27,
        R600a = 28,
        R245fa = 29,
        R1233zd = 30,
        // Refrigerants that 002_Tordalio reads and no entry above stands for.
        R452A = 31,
        R449B = 32,
        R1150 = 33,
        N40 = 34,
        S40 = 35,
        R537A = 36,
        R537B = 37,
        R437A = 38,
        R438A = 39,
        R600 = 40,
        R23 = 41,
        RXA1 = 42,
        RXA2 = 43,
        RN13I = 44,
        RN13Ia = 45,
        R23aKlimaWP = 46,
        R23bKlimaWP = 47,
        RM12 = 48,
        RM22 = 49,
        RM32a = 50,
        RM32b = 51,
        RM22a = 52,
        RM22b = 53,
        other = 54,
        R454A = 55,
        R446A = 56,
        R723 = 57,
        R170 = 58,
        R1234zeEHFC01234zeIMF50 = 59
    }
    /// <summary>
    /// Einheiten einer Wert-Variable
    /// </summary>
    public enum enUnits
    {
        undefined = 0,
        /// <summary>
        /// Units are grouped by tens. Related variants take the next numbers in the same group,
        /// e.g. T = 50 and dT = 51.
        /// </summary>
        Q = 10,
        Q2 = 11,
        Pe = 20,
        I = 30,
        Hz = 40,
        T = 50,
        dT = 51,
        m = 60,
        m2 = 61,
        mm = 62,
        mmF = 63,
        p = 70,
        psi = 71,
        pa = 72,
        V = 81,
        V2 = 82,
        V3 = 83,
        V4 = 84,
        V5 = 85,
        Rw = 90,
        G = 100,
        Vol = 110,
        VolFl = 111,
        Gew = 120,
        SEER = 130,
        U = 140,
        rpm = 150,
        pct = 151,
        /// <summary>
        /// From here the values continue one by one from 152, outside the grouping by tens used
        /// above.
        /// </summary>
        W = 152,
        L = 153,// Watt
        Pe2 = 154,// Leistungszahl
        Cp = 155,// spez. Wärmekapazität
        Liter = 156,// Volumen spez. Dichte etc.
        Pressure = 157, //Pressure
        Pascal = 158, //Pascal= Presssure // force per meter square
        Centipoise = 159, //dynamic viscosity
        kgs = 160, //massflow (kg/s)
        kg2 = 161, // massflow kg/h
        Density = 162, // kg/m3
        SpecHeat = 163, // J/(kg.K)
        ThermCond = 164, // W/(m.K)
        ThermCond1 = 165, // W/(m2.K)
        ThermCond2 = 166, // W/m2
        degree = 167, // angle (°)
        enthalpy = 168, // specific enthalpy
    }
    /// <summary>
    /// Motorreihe
    /// </summary>
    public enum enMotorSeries
    {
        All = 0,
        Motor1 = 1,
        Motor2 = 2,
        Motor3 = 3,
        /// <summary>
        /// Motor0 is 5, not 0, and 4 is unused. Don't compare motor series by their numeric order.
        /// </summary>
        Motor0 = 5
    }

    public enum enMotorWindingType
    {
        undefined = 0,
        Dreieck = 1,
        Stern = 2,
        PW = 3,
        Asynchron = 4,
        /// <summary>
        /// Value 5 is skipped. PM is 6.
        /// </summary>
        PM = 6
    }
    /// <summary>
    /// Anzahl der unterschiedlichen Druckstufen, die bei einer Berechnung berücksichtigt werden sollen.
    /// </summary>
    public enum enNumberOfCircuits
    {
        /// <summary>
        /// Values equal the number of circuits, so a cast to int gives the count directly. There is
        /// no 0 member, so default(enNumberOfCircuits) is not a defined value.
        /// </summary>
        Circuit1 = 1,
        Circuit2 = 2,
        Circuit3 = 3,
        Circuit4 = 4,
    }
    /// <summary>
    /// Anzahl der Durchgänge über History matches für ESC
    /// </summary>
    public enum enNumberOfRefPasses
    {
        /// <summary>
        /// Except for RefPasses (0), each value equals its pass count, e.g. RefPasses4 = 4.
        /// </summary>
        RefPasses = 0,
        RefPasses2 = 2,
        RefPasses4 = 4,
        RefPasses8 = 8
    }
    /// <summary>
    /// Enum für Öl Masse
    /// </summary>
    public enum enOilConcentrationMass
    {
        /// <summary>
        /// The numeric value matches the suffix in the name, from 0 to 6.
        /// </summary>
        oilMass0 = 0,
        oilMass1 = 1,
        oilMass2 = 2,
        oilMass3 = 3,
        oilMass4 = 4,
        oilMass5 = 5,
        oilMass6 = 6,
    }
    /// <summary>
    /// Auswahl das System mit bzw. ohne besondere Optionen aufgelistet wird
    /// </summary>
    public enum enOptWithOrWithout
    {
        /// <summary>
        /// Zero is IncludeAll, so a default-initialized filter applies no restriction.
        /// </summary>
        IncludeAll = 0,
        OnlyWithout = 1,
        OnlyWith = 2,
    }
    /// <summary>
    /// Anlage kann mit FIT LoadControl ausgestattet werden.
    /// Leistungsregelung kann völlig ausbleiben.(None)
    /// Leistungsregelung erfolgt durch Riehmenfrequenzsteuerung über eine klassische Motorsteuerung.
    /// Leistungsregelung erfolgt durch Riehmenfrequenzsteuerung über eine interne FIT.
    /// Leistungsregelung erfolgt durch Riehmenfrequenzsteuerung über eine externe FIT.
    /// </summary>
    public enum enPowCtrlType
    {
        /// <summary>
        /// Zero is None, so a default-initialized field means no power control.
        /// </summary>
        None = 0,
        CRSteps = 1,
        CRStepless = 2,
        FIInternal = 3,
        FIExternal = 4,
    }
    /// <summary>
    /// Frequenz der Netzstromversorgung
    /// </summary>
    public enum enPowerFrequence
    {
        /// <summary>
        /// Numbering starts at 1. A default value of 0 matches no frequency.
        /// </summary>
        Hertz50 = 1,
        Hertz60 = 2,
        Hertz50UL = 3,
        Hertz60UL = 4
    }
    /// <summary>
    /// Für spezielle Produktgruppen
    /// </summary>
    public enum enProductFilter
    {
        /// <summary>
        /// OnlyVaripackCompr has value 0, so every default-initialized field equals it.
        /// </summary>
        OnlyVaripackCompr = 0,
        eAll = 1 // no product filter
    }
    /// <summary>
    /// Für die Berechnung der Temp.-Differenz am Kühler- bei wahlweser Angabe der Austritts- bzw. Wasservolumenstrom
    /// </summary>
    public enum enWaterOutTempVolMode
    {
        /// <summary>
        /// The two modes are exclusive. Zero, and so the default, is WaterOutTemp.
        /// </summary>
        WaterOutTemp = 0,
        VolumeFlow = 1,
    }
    /// <summary>
    /// Gibt an ob die Austrittstemperatur konstant oder variabel sein soll.
    /// </summary>
    public enum enTempDiffCondMode
    {
        konstant = 0,
        variabel = 1,
    }
    /// <summary>
    /// Wählt über welches Schema (String) die Auswahl der Rohr-Material-Beschriftung läuft.
    /// </summary>
    public enum enTubeMaterial
    {
        Cs = 0,
        Cu = 1,
        CuNi = 2,
        STS = 3,
    }
    /// <summary>
    /// Gibt den Zustand am Ausgang der Schale bzw. am Einritt des Druckausgleichsgefäß an.
    /// </summary>
    public enum enShellSide3
    {
        Tin = 0,
        Tout = 1,
    }
    /// <summary>
    /// Gibt den Zustand am Ausgang des Kondensator zur Dampfphase bzw- Flüssigphase an.
    /// </summary>
    public enum enShellSide1
    {
        Cap = 0,
        RMFR = 1,
        ShVFR = 2,
    }

    public enum enShellSide2
    {
        Tin = 0,//Vorwärmer-/Flüssigkeitseintritt
        VFR = 1,//Vorwärmer-/Dampfaustritt
    }
    /// <summary>
    /// Größeneinheit der Kälteleistung 
    /// </summary>
    public enum enUnitSystem
    {
        /// <summary>
        /// Zero is SI, so SI is the default when no unit system is set.
        /// </summary>
        SI = 0,// Q in W
        IP = 1  // Q in Btuh
    }
    public enum enTabView
    {
        /// <summary>
        /// Values run without gaps from 0 to 8. The default tab value is RES.
        /// </summary>
        RES = 0,
        LIM = 1,
        DAT = 2,
        DIM = 3,
        INF = 4,
        DOC = 5,
        TAB = 6,
        PHD = 7,
        TRN = 8
    }
    /// <summary>
    /// Art der Kompressoranzeige
    /// Überhitzung- oder Ansaugtemperatur.
    /// </summary>
    public enum enSucTempMode
    {
        /// <summary>
        /// Zero is SuctionTemp, so the default is the suction temperature display.
        /// </summary>
        SuctionTemp = 0,
        SuctionSuperheat = 1
    }
    /// <summary>
    /// Umrechnungstabelle internationale Einheitensystem
    /// </summary>
    public enum enUnitConversion
    {
        /// <summary>
        /// Conversions come in pairs. An even value converts one way, and the next odd value
        /// converts back, e.g. bar_psi = 2 and psi_bar = 3. Keep this pairing when adding entries.
        /// </summary>
        Celsius_Fahrenh = 0,
        Fahrenh_Celsius = 1,
        bar_psi = 2,
        psi_bar = 3,
        Meter_Inch = 4,
        Inch_Meter = 5,
        kW_kBtuh = 6,
        kBtuh_kW = 7,
        kg_lb = 8,
        lb_kg = 9,
        Liter_floz = 10,
        floz_Liter = 11,
        m3h_cfm = 12,
        cfm_m3h = 13,
        m3h_cfh = 14,
        cfh_m3h = 15,
        kJ_kcal = 16,
        kcal_kJ = 17,
        kW_kcalh = 18,
        kcalh_kW = 19,
        UmNil = -1, // no conversion (outside the pairs); UnitConversion returns 0 for it
    }
    /// <summary>
    /// Enum speichert das Konzept nach dem der Kältekreislauf aufgebaut ist.
    /// </summary>
    public enum enSystemDesign
    {
        /// <summary>
        /// Zero is CO2Flashgas, so CO2Flashgas is the default design.
        /// </summary>
        CO2Flashgas = 0,
        CO2GustavLorentzen = 1,
    }
    public enum enSqlResType
    {
        /// <summary>
        /// Zero is Int, so an unset result type reads as Int, not as Null.
        /// </summary>
        Int = 0,
        Str = 1,
        Dbl = 2,
        Bool = 3,
        DateTime = 4,
        Null = 5,
    }
    /// <summary>
    /// Mögliche Werte die als SchematischePunkte in Komponenten- und Systemberechnungen angegeben werden müssen/können.
    /// </summary>
    public enum enSchemaPoint
    {
        /// <summary>
        /// PlainText and note are numbered explicitly. All later points follow by position,
        /// starting with t1 = 2.
        /// </summary>
        PlainText = 0,//Sonstiger Freitext im Schema
        note = 1,//Bemerkung
        /// <summary>
        /// These values come only from their order. Inserting or reordering a point renumbers every
        /// point after it, so append new points at the end.
        /// </summary>
        t1,
        t3,
        t5, //Ventilatorspannung für Kondensator
        tamb, //Kondensatoreintrittsluft
        t7,
        t8,
        t9,
        t10, //Selected evap.
        t21, //HDV, t21 - wird für HDV-Berechnungen, bei denen CP2-verwendet wird, benötigt.
        t31, // HDV, t31 - wird für HDV-Berechnungen, bei denen CP3 verwendet wird, benötigt.
        tLI,//Flüssigkeitstemperatur im Druckausgleichsgefäß bzw. ¸¸HD-Kältemitteltemperatur“¸
        tI,//Dampftemperatur im Druckausgleichsgefäß
        tWI, //Kondensatoreintrittswassertemperatur
        tWO, //Kondensatoraustrittswassertemperatur
        tcout, //conden. Austrittstemperatur
        tTL, //Tank Liquid Temperature
        sqdOutT,//Sondenauslasstemperatur
        sqdInT,//Solenaustrittstemperatur
        sqdTeDew,//Verdampftungstemperatur des Kältemittels
        sqdTRefOut,//Kältetemperatur
        sqdTExpVIn,//Expansionsventilkältetemperatur
        sqdModelName, // im Schema steht hier der Name des Maschinenmodelles.
        /// <summary>
        /// tDis is last and numbered by position. A new point added after it takes the next number.
        /// </summary>
        tDis,//Kompressor Enddtemperatur
    }
    #endregion
}
