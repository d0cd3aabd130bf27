using System;
using System.Collections.Generic;

namespace Tordalio
{
    /// <summary>
    /// Common part of the list results handed to the input fields: an error code with its text,
    /// the entries in Data and the index of the entry that matches the current input.
    /// NewItemIndex starts at -1, meaning no entry matches yet; the fill methods set it when they
    /// add the entry equal to the input value.
    /// </summary>
    public class ListResultBase<T>
    {
        public const int ERR_SUCCESS = 0;
        public int ErrorCode { get; set; }
        public string ErrorText { get; set; } = "";
        public int WarningCode { get; set; }
        public string WarningText { get; set; } = "";
        public bool WarningAutoChange { get; set; }
        public int NewItemIndex { get; set; } = -1;
        /// <summary>
        /// Lists are shown unless a module hides them.
        /// </summary>
        public bool Visible { get; set; } = true;
        private List<T> data = new List<T>();
        public List<T> Data { get { return data; } set { data = value; } }
    }

    /// <summary>
    /// List of any value type; Add appends an entry and selects it when it equals the current
    /// value. localize tells the combo box that text is a token still to be translated.
    /// </summary>
    public class GetGenericListResult<T> : ListResultBase<GetGenericListResult<T>.ListItem>
    {
        public struct ListItem
        {
            public string text;
            public T value;
            public bool localize;
        }

        public void Add(string text, T value, T current, bool localize = true)
        {
            ListItem item;
            item.text = text;
            item.value = value;
            item.localize = localize;
            Data.Add(item);
            if (EqualityComparer<T>.Default.Equals(value, current)) NewItemIndex = Data.Count - 1;
        }
    }

    public class GetBaseTempListResult : ListResultBase<GetBaseTempListResult.basetempdata>
    {
        public struct basetempdata
        {
            public string text;
            public enBaseTemp type;
        }
    }

    public class GetCalcMethodListResult : ListResultBase<GetCalcMethodListResult.calcmethoddata>
    {
        public struct calcmethoddata
        {
            public string text;
            public enCalcMethod type;
        }
    }

    public class GetCapacityRegulationListResult : ListResultBase<GetCapacityRegulationListResult.capregdata>
    {
        public struct capregdata
        {
            public string text;
            public float value;
        }
    }

    public class GetComprKindListResult : ListResultBase<GetComprKindListResult.comprkinddata>
    {
        public struct comprkinddata
        {
            public string text;
            public enComprKind type;
        }
    }

    public class GetComprListResult : ListResultBase<GetComprListResult.comprdata>
    {
        /// <summary>
        /// A class, so entries can be looked up with Find and compared with null; the copy
        /// constructor gives a combo box its own entry.
        /// </summary>
        public class comprdata
        {
            public string text;
            public string type;
            public enSeries serie;

            public comprdata()
            {
            }

            public comprdata(comprdata other)
            {
                text = other.text;
                type = other.type;
                serie = other.serie;
            }
        }
    }

    public class GetComprRpmListResult : ListResultBase<GetComprRpmListResult.rpmdata>
    {
        public struct rpmdata
        {
            public string text;
            public float rpm;
        }
    }

    public class GetCondTempCapModeListResult : ListResultBase<GetCondTempCapModeListResult.listdata>
    {
        public struct listdata
        {
            public string text;
            public enCondTempCapMode type;
        }
    }

    public class GetCoolingMediumListResult : ListResultBase<GetCoolingMediumListResult.cmdata>
    {
        public struct cmdata
        {
            public string text;
            public enCoolMedium type;
        }
    }

    public class GetCoolingMethodListResult : ListResultBase<GetCoolingMethodListResult.coolingmethoddata>
    {
        public struct coolingmethoddata
        {
            public string text;
            public enAdditionalCooling type;
        }
    }

    public class GetDriveTypeListResult : ListResultBase<GetDriveTypeListResult.drivedata>
    {
        public struct drivedata
        {
            public string text;
            public enDriveType type;
            public int diameter;
        }
    }

    /// <summary>
    /// Cooling methods with the limits of the temperature entered for each; unitText and autoText
    /// label the temperature field.
    /// </summary>
    public class GetExternalOilCoolingMethodListResult : ListResultBase<GetExternalOilCoolingMethodListResult.coolingmethoddata>
    {
        public string unitText;
        public string autoText;

        public struct coolingmethoddata
        {
            public string text;
            public enExternalOilCooling type;
            public double value;
            public double lowLimit;
            public double highLimit;
            public bool enabled;
        }
    }

    public class GetLiqTempListModeResult : ListResultBase<GetLiqTempListModeResult.liqtempdata>
    {
        public struct liqtempdata
        {
            public string text;
            public enLiqTempMode type;
        }
    }

    public class GetLiqTempSubcListModeResult : ListResultBase<GetLiqTempSubcListModeResult.ltscdata>
    {
        public struct ltscdata
        {
            public string text;
            public enLiqTempSubcMode type;
        }
    }

    public class GetMethodListResult : ListResultBase<GetMethodListResult.methoddata>
    {
        public struct methoddata
        {
            public string text;
            public enMethod type;
        }
    }

    public class GetMotorListResult : ListResultBase<GetMotorListResult.motdata>
    {
        public struct motdata
        {
            public string text;
            public int motorid;
            public enMotorWindingType design;
            public int voltage;
        }
    }

    public class GetMotorRpmListResult : ListResultBase<GetMotorRpmListResult.rpmdata>
    {
        public struct rpmdata
        {
            public string text;
            public float rpm;
        }
    }

    public class GetMotorSeriesListResult : ListResultBase<GetMotorSeriesListResult.msdata>
    {
        public struct msdata
        {
            public string text;
            public enMotorSeries type;
        }
    }

    public class GetOpModeListResult : ListResultBase<GetOpModeListResult.opmodedata>
    {
        public struct opmodedata
        {
            public string text;
            public enOpMode type;
        }
    }

    /// <summary>
    /// The operating point table: one row per point with four values (load, evaporating
    /// temperature, ambient or condensing temperature, weight), their limits and headings.
    /// </summary>
    public class GetOpPointsMatrixResult : ListResultBase<GetOpPointsMatrixResult.oplistdata>
    {
        public int MaxOpCnt { get; set; }
        public int SelOpCnt { get; set; }
        public string hdln1;
        public string hdln2;
        public string hdln3;
        public string hdln4;
        public double Min1 { get; set; }
        public double Min2 { get; set; }
        public double Min3 { get; set; }
        public double Min4 { get; set; }
        public double Max1 { get; set; }
        public double Max2 { get; set; }
        public double Max3 { get; set; }
        public double Max4 { get; set; }

        public struct oplistdata
        {
            public double value1;
            public double value2;
            public double value3;
            public double value4;
            public bool enabled1;
            public bool enabled2;
            public bool enabled3;
            public bool enabled4;
            public bool visible1;
            public bool visible2;
            public bool visible3;
            public bool visible4;
        }
    }

    public class GetPassCountListResult : ListResultBase<GetPassCountListResult.pcdata>
    {
        public struct pcdata
        {
            public string text;
            public int value;
        }
    }

    public class GetPowerCtrlTypeListResult : ListResultBase<GetPowerCtrlTypeListResult.pwrctrltpdata>
    {
        public struct pwrctrltpdata
        {
            public string text;
            public enPowCtrlType type;
        }
    }

    public class GetPowerFreqListResult : ListResultBase<GetPowerFreqListResult.freqdata>
    {
        public struct freqdata
        {
            public string text;
            public enPowerFrequence type;
        }
    }

    public class GetRefrigerantsListResult : ListResultBase<GetRefrigerantsListResult.refdata>
    {
        public struct refdata
        {
            public string text;
            public enRef type;
        }
    }

    public class GetSeriesListResult : ListResultBase<GetSeriesListResult.seriesdata>
    {
        public struct seriesdata
        {
            public string text;
            public enSeries type;
        }
    }

    public class GetSubcMethodListResult : ListResultBase<GetSubcMethodListResult.subcmethoddata>
    {
        public struct subcmethoddata
        {
            public string text;
            public enSubcMethod type;
        }
    }

    public class GetSucTempModeListResult : ListResultBase<GetSucTempModeListResult.suctempdata>
    {
        public struct suctempdata
        {
            public string text;
            public enSucTempMode type;
        }
    }

    public class GetTempDiffCondModeListResult : ListResultBase<GetTempDiffCondModeListResult.listdata>
    {
        public struct listdata
        {
            public string text;
            public enTempDiffCondMode type;
        }
    }

    public class GetUsageTypeListResult : ListResultBase<GetUsageTypeListResult.usagetypedata>
    {
        public struct usagetypedata
        {
            public string text;
            public enUsageType type;
        }
    }

    public class GetWaterOutTempVolModeListResult : ListResultBase<GetWaterOutTempVolModeListResult.listdata>
    {
        public struct listdata
        {
            public string text;
            public enWaterOutTempVolMode type;
        }
    }

    /// <summary>
    /// Compressor counts per circle (1 and 2) and the compressor types offered in each circle.
    /// All compressors of one circle choose from the same list; a circle that was not given its
    /// own list starts with a copy of the list given last, so filtering one circle leaves the
    /// others and the source list untouched.
    /// </summary>
    public class GetCircleComprListResult
    {
        public int ErrorCode { get; set; }
        public string ErrorText { get; set; } = "";
        public int NewItemIndex { get; set; } = -1;
        public int MaxCprCnt1 { get; set; }
        public int MaxCprCnt2 { get; set; }
        public int SelCprCnt1 { get; set; }
        public int SelCprCnt2 { get; set; }
        public bool PartEnabled1 { get; set; }
        public bool PartEnabled2 { get; set; }
        public bool InclCREnabled1 { get; set; }
        public bool InclCREnabled2 { get; set; }

        private List<GetComprListResult.comprdata> lastTypes = new List<GetComprListResult.comprdata>();
        private Dictionary<int, List<GetComprListResult.comprdata>> availTypes = new Dictionary<int, List<GetComprListResult.comprdata>>();

        public void SetAvailTypes(List<GetComprListResult.comprdata> types, int circle, int compr)
        {
            lastTypes = types;
            availTypes[circle] = new List<GetComprListResult.comprdata>(types);
        }

        public List<GetComprListResult.comprdata> GetAvailTypes(int circle, int compr = 1)
        {
            if (!availTypes.ContainsKey(circle))
            {
                availTypes[circle] = new List<GetComprListResult.comprdata>(lastTypes);
            }
            return availTypes[circle];
        }
    }
}
