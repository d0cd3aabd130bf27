/*
 * Builds the compressor choices for a calculation from the product table, looks up single product
 * attributes per compressor type, sets up circuit compressor counts, and builds the
 * operating-point matrix with preset values for each calculation method. GetComprList runs the
 * query from GetComprList_Sql, picks a display name per row, and hands each kept row to
 * GetComprList_Fill. Fill appends the row to result.Data and to Input.ComprList in the same order
 * and records indices that match Input.ComprType. GetCircleComprList then takes that
 * GetComprListResult as its source of available types. Most members are virtual so module-specific
 * subclasses can replace single steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tordalio
{
    public partial class CalculationBase : IDisposable
    {   
        /// <summary>
        /// Counts how many distinct compressors of each type appear in the results, keyed by type
        /// name. Rows with a blank type are ignored, and a null source yields an empty dictionary.
        /// </summary>
        public virtual Dictionary<string, int> GetCalculatedCompressorTypes()
        {
            Dictionary<string, int> calculatedCompressorTypes = new Dictionary<string, int>();
            List<OpPointResult> calcRes = null;

            List<int> addedComrps = new List<int>();

            // The tabular view reads the rows of the first capacity table, but only when one
            // exists; every other case falls back to CalcResList.
            if(this.Input.CurrTabView == enTabView.TAB && this.Output.CapTab.Count > 0)
            {
                calcRes = this.Output.CapTab[0].Row;
            }
            else
            {
                calcRes = this.Output.CalcResList;
            }

            if(calcRes != null)
            {
                foreach(OpPointResult sub in calcRes)
                {
                    if (!string.IsNullOrWhiteSpace(sub.ComprType))
                    {
                        // Packs circuit and compressor number into one key, e.g. circuit 2,
                        // compressor 3 gives 2003, so several result rows for the same physical
                        // compressor are counted once.
                        int ccIdent = sub.CircleNo * 1000 + sub.ComprNo;

                        if (!addedComrps.Contains(ccIdent))
                        {
                            addedComrps.Add(ccIdent);

                            // A new type starts at 1 and each further distinct compressor of that
                            // type adds 1, e.g. compressors 1001 and 2001 of type T give T → 2.
                            if(calculatedCompressorTypes.ContainsKey(sub.ComprType))
                            {
                                calculatedCompressorTypes[sub.ComprType]++;
                            }
                            else
                            {
                                calculatedCompressorTypes.Add(sub.ComprType, 1);
                            }
                        }
                    }
                }
            }


            return calculatedCompressorTypes;
        }

		/// <summary>
		/// Base rule is plain string equality, so two nulls also count as the same; overrides can
		/// widen what counts as similar. GetComprList_Fill uses the result to set the similar-match
		/// index.
		/// </summary>
		public virtual bool IsSameOrSimilarType(string type1, string type2)
		{
			if(type1 == type2)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Returns the position of the first entry whose type equals the given type, or -1 when
		/// none does; callers in the PAR branch turn -1 into a fallback index.
		/// </summary>
		public virtual int FindSameOrSimilarType(List<GetComprListResult.comprdata> avtypes, string type)
		{
			return avtypes.FindIndex(typ => typ.type == type);
		}

		/// <summary>
		/// Hook for the refrigerant-specific oil letter; the base always returns false, so no
		/// letter is appended unless a subclass overrides it.
		/// </summary>
		protected virtual bool GetComprList_OilMarker(string type = "")
        {
	        return false;
        }
	    
        /// <summary>
        /// Appends one compressor entry and updates the running indices. curridx is incremented
        /// first, so with the caller starting at -1 the first entry gets index 0 and curridx always
        /// equals the new entry's position in result.Data. The text is the type, plus an oil letter
        /// when the marker hook allows it, plus "-K" for three modules, wrapped in parentheses for
        /// certain "old" flags. For example, type T1 with R410A, marker on, modAC and old "X" gives
        /// "(T1Y-K)".
        /// </summary>
        protected virtual void GetComprList_Fill(GetComprListResult result, string type,string old, ref int curridx, enSeries serie, enComprKind ckind, ref int sameidx, ref int simidx)
        {
            GetComprListResult.comprdata newdata = new GetComprListResult.comprdata();

            string appendix = "";
            string addition = "";
            string prefix = "";
            string suffix = "";

            curridx++;

            appendix = type;
            // The letter added depends only on Input.Refrigerant; refrigerants not listed add
            // nothing.
            if (this.GetComprList_OilMarker(type))
            {
                switch (this.Input.Refrigerant)
                {
                    //das Y bedeutet "Oil charge POE-RENISO"
                    case enRef.R22:
                    case enRef.R23:
                    case enRef.R32:
					case enRef.R410A:
                    case enRef.RXA1:
                    case enRef.RXA2:
                    case enRef.RN13I:
                    case enRef.RN13Ia:
                    case enRef.R23aKlimaWP:
                    case enRef.R23bKlimaWP:
                    case enRef.RM12:
                    case enRef.RM22:  //added RM22 & RM12 for T-Sense
                    case enRef.RM32a: //added RM32a for T-Sense
                    case enRef.RM32b: //added RM32b for T-Sense
                    case enRef.RM22a: //added RM22A for T-Sense
                    case enRef.RM22b: //added RM22B for T-Sense
						appendix = appendix + "Y";
                        break;
                    case enRef.R1270:
						// R1270 gets P when the row's old flag is X or E, otherwise Z.
						appendix = appendix + (old == "X" || old == "E" ? "P" : "Z");
						break;
					case enRef.R290:
                    case enRef.R600a:
						appendix = appendix + "Z";
						break;
					default:
                        appendix = appendix + "";
                        break;
                }
            }

	        // The "-K" suffix is appended after any oil letter, so the letter always sits directly
	        // behind the type.
	        if (this.Input.ModulID == enModulID.modAC || this.Input.ModulID == enModulID.modAWBPlow || this.Input.ModulID == enModulID.modHZ)
            {
		        appendix = appendix + "-K";
            }
		
	        Converter.EditionDLL(this.Options.CountryGroup,this.Options.UserGroup,this.Options.CountryCode);
	        // Rows flagged X or E, and R23 rows flagged "3", are shown in parentheses; the stored
	        // type itself stays unwrapped.
	        if (old == "X" || old == "E" || (this.Input.Refrigerant == enRef.R23 && old == "3"))
	        {
		        prefix = "(";
		        suffix = ")";
	        }
            newdata.text = prefix + appendix + addition + suffix;
            newdata.type = type;
            newdata.serie = serie;
            result.Data.Add(newdata);
            // Both indices keep the latest matching position, so if a type occurs twice the later
            // entry wins.
            if (this.Input.ComprType == newdata.type)
            {
                sameidx = curridx;
            }
			if (this.IsSameOrSimilarType(this.Input.ComprType, newdata.type))
			{
				simidx = curridx;
			}	
			// Input.ComprList gets the raw type, not the display text, at the same index as
			// result.Data.
			this.Input.ComprList.Add(type);
        }

        /// <summary>
        /// Queries the product rows for one compressor type, matching it against any of the three
        /// name columns and filtering by the current edition and by software = '1'. Single quotes
        /// in the type are doubled so they stay inside the SQL string literal. Rows come back
        /// ordered by comprid, which the Get...ForCompressor readers rely on.
        /// </summary>
        private SqlDBResult GetSqlDbResultForProduct(string compressorType)
        {
            var edition = Converter.EditionDLL(this.Options.CountryGroup, this.Options.UserGroup, this.Options.CountryCode);
            var escapedType = compressorType?.Replace("'", "''");

            String sqlSeriesCondition = String.Empty;
            // A series filter is added only for the LH module with series LH or LHZ; any other
            // combination queries without one.
            if (this.Input.ModulID == enModulID.LH)
            {
                if (this.Input.Series == enSeries.LH_LH)
                {
                    sqlSeriesCondition = " AND  (series = 'LH')  ";
                }
                else if (this.Input.Series == enSeries.LH_LHZ)
                {
                    sqlSeriesCondition = " AND  (series = 'LHZ')  ";
                }
            }

            var sql = $@" SELECT * FROM product 
                WHERE (    name0 = '{escapedType}' OR name8 = '{escapedType}' OR name9 = '{escapedType}' )
                AND ( (edition is null) OR (edition = '{edition}') )
                AND ( (notedition is null) OR (notedition not like '{edition}') )
                {sqlSeriesCondition}
                AND software = '1'
                ORDER BY comprid ";

            return new SqlDataBase().SqlQuery(sql, null);
        }

        /// <summary>
        /// Reads the fcmin and fcmax columns of the last matching row, which is the highest comprid
        /// because of the query's ordering. Returns (0, 0) when the query fails or finds no row.
        /// </summary>
        public (double minFreq, double maxFreq) GetMinAndMaxFrequencyForCompressor(string compressorType)
        {
            var sqlResult = this.GetSqlDbResultForProduct(compressorType);

            int minFreq = 0;
            int maxFreq = 0;

            if (sqlResult.Success && sqlResult.Data.Count > 0)
            {
                var sqlResultEntry = sqlResult.Data.Last();
                minFreq = sqlResultEntry["fcmin"].i;
                maxFreq = sqlResultEntry["fcmax"].i;
            }
            return (minFreq, maxFreq);
        }

        /// <summary>
        /// Translates the opmode text of the last matching row into operating modes. Each token is
        /// a separate substring test, so e.g. "B404 VC" yields the R404A booster and VaricSLB
        /// modes, always in the fixed order of the checks. With no row the text stays empty and the
        /// list is empty.
        /// </summary>
        public List<enOpMode> GetOperatingModesForCompressor(string compressorType)
        {
            var sqlResult = this.GetSqlDbResultForProduct(compressorType);
            var supportedOpModes = new List<enOpMode>();
            var strOpModes = String.Empty;
            
            if (sqlResult.Success && sqlResult.Data.Count > 0)
            {
                var sqlResultEntry = sqlResult.Data.Last();
                strOpModes = sqlResultEntry["opmode"].s;
            }

            if (strOpModes.Contains("B404")) 
            {
                supportedOpModes.Add(enOpMode.VELVORA_BoosterR404A);
            }

            if (strOpModes.Contains("B22"))
            {
                supportedOpModes.Add(enOpMode.VELVORA_BoosterR22);
            }

            if (strOpModes.Contains("VC"))
            {
                supportedOpModes.Add(enOpMode.VELVORA_VaricSLB);
            }

            if (strOpModes.Contains("CIC"))
            {
                supportedOpModes.Add(enOpMode.VELVORA_CIC);
            }

            if (strOpModes.Contains("RI"))
            {
                supportedOpModes.Add(enOpMode.VELVORA_RI);
            }
                        
            return supportedOpModes;
        }

        /// <summary>
        /// Returns the CR column of the last matching row, or 0 when the query fails or finds
        /// nothing.
        /// </summary>
        public int GetCrCountForCompressor(string compressorType)
        {
            int count = 0;
            var sqlResult = this.GetSqlDbResultForProduct(compressorType);
            if (sqlResult.Success && sqlResult.Data.Count > 0)
            {
                var sqlResultEntry = sqlResult.Data.Last();
                count = sqlResultEntry["CR"].i;
            }
            return count;
        }

        /// <summary>
        /// Returns the foto column of the last matching row, or an empty string when there is none.
        /// </summary>
        public string GetPhotoForCompressor(string compressorType)
        {
            var sqlResult = this.GetSqlDbResultForProduct(compressorType);
            var photo = string.Empty;
            if (sqlResult.Success && sqlResult.Data.Count > 0)
            {
                var sqlResultEntry = sqlResult.Data.Last();
                photo = sqlResultEntry["foto"].s;
            }
            return photo;
        }


        /// <summary>
        /// Returns the limitclass column of the last matching row, or an empty string when there is
        /// none.
        /// </summary>
        public string GetLimitClassForCompressor(string compressorType)
        {
            var sqlResult = this.GetSqlDbResultForProduct(compressorType);
            string limitClass = string.Empty;
            if (sqlResult.Success && sqlResult.Data.Count > 0)
            {
                var sqlResultEntry = sqlResult.Data.Last();
                limitClass = sqlResultEntry["limitclass"].s;
            }
            return limitClass;
        }

        /// <summary>
        /// Base list query: rows for the current module whose refrigerant column, named by Ref, is
        /// marked 'X' and whose software flag is '1'. The comprid ordering sets the order of the
        /// compressor list and so the indices used in GetComprList.
        /// </summary>
        protected virtual string GetComprList_Sql()
        {
            string sql;

            //Software-Modul nicht filtern
            sql = " select * from product " +
            		" where modul like '" + this.Input.ModulID.ToString() + "' " +
            		" and " + this.Ref(this.Input.Refrigerant, false) + " like 'X' " +
            		" and software like '1' " +
            		" order by comprid ";
            return sql;
        }

		/// <summary>
		/// Returns a fragment starting with AND, for appending to an existing WHERE clause. A row
		/// passes when onlyfor is null or contains the country code or the bracketed country group.
		/// It also needs notfor to be null or to contain neither of them. Each pattern is wrapped
		/// in SqlDataBase.JokerN on both sides.
		/// </summary>
		protected virtual string GetSql_NotforOnlyfor()
        {
	        string text;
	        text = " AND    (     (onlyfor IS NULL)  " +
				    " OR  (onlyfor LIKE '" + SqlDataBase.JokerN + this.Options.CountryCode + SqlDataBase.JokerN + "')  " +
				    " OR  (onlyfor LIKE '" + SqlDataBase.JokerN + "[" + this.Options.CountryGroup.ToString() + "]" + SqlDataBase.JokerN + "')  " +
				    " ) " +
				    "  AND (  " +
				    "       (notfor IS NULL)  " +
				    "  OR   (    (notfor NOT LIKE '" + SqlDataBase.JokerN + this.Options.CountryCode + SqlDataBase.JokerN + "')       " +
				    "        AND (notfor NOT LIKE '" + SqlDataBase.JokerN + "[" + this.Options.CountryGroup.ToString() + "]" + SqlDataBase.JokerN + "') " +
				    "       ) " +
				    " ) ";
	        return text;
        }

        /// <summary>
        /// Returns an AND fragment that accepts rows without edition or with the current edition
        /// and rejects rows whose notedition matches it; it also requires software '1'.
        /// </summary>
        protected virtual string GetSql_EditionNotEdition()
        {
            return "   AND (edition IS null OR edition LIKE '" + Converter.EditionDLL(this.Options.CountryGroup, this.Options.UserGroup, this.Options.CountryCode).ToString() + "' ) " +
                   "   AND (notedition IS null OR notedition NOT LIKE '" + Converter.EditionDLL(this.Options.CountryGroup, this.Options.UserGroup, this.Options.CountryCode).ToString() + "' ) " +
                   "   AND (software LIKE '1') ";
        }

        /// <summary>
        /// Hook for an extra series condition; the base adds none.
        /// </summary>
        protected virtual string GetComprList_AutoSeries()
        {
            return "";
        }

        /// <summary>
        /// Names the types that act as fallback selection in GetComprList when Input.ComprType
        /// matches nothing; the base knows exactly two.
        /// </summary>
        protected virtual bool GetComprList_IsDefCompr(string type)
        {
	        if (type == "CSH6553-35" || type == "CSW6583-40")
	        {
		        return true;
	        }
	        else
	        {
		        return false;
	        }
        }

        /// <summary>
        /// Base display name is the result's ComprTypeMC; subclasses may format it differently.
        /// </summary>
        protected virtual string GetComprDisplayName(OpPointResult res)
        {
            return res.ComprTypeMC;
        }

        /// <summary>
        /// Builds the selectable compressor list and fixes which entry is selected. Input.ComprList
        /// is cleared first so it mirrors result.Data. The selection order is: exact match of
        /// Input.ComprType, then a similar type, then the last default compressor, then the first
        /// entry. A fallback also sets WarningAutoChange and overwrites Input.ComprType. ErrorCode
        /// stays 0 even when the query fails; the list is then simply empty.
        /// </summary>
        public virtual GetComprListResult GetComprList()
        {
            GetComprListResult result = new GetComprListResult();
            // Starting at -1 lets GetComprList_Fill's pre-increment give the first entry index 0.
            int curridx = -1, defidx = -1;
			result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            this.Input.ComprList.Clear();
            string sql = this.GetComprList_Sql();
            string type="";
			string old = "";
            SqlDataBase dbObj = new SqlDataBase();
            SqlDBResult sqlResult = dbObj.SqlQuery(sql, null);
			int sameidx = -1, simidx = -1;
			if (sqlResult.Success == true)
			{
				foreach(var dataSet in sqlResult.Data)
				{
					// The type is reset per row so a name from the previous row never carries
					// over.
					type = "";                       
					// The US group takes name9, the Renrotro user group then takes name8 and
					// overrides it, and an empty result falls back to name0. For example, a US row
					// with an empty name9 and another user group ends up with name0.
					if (this.Options.CountryGroup == enCountryGroup.US)
					{
							type = dataSet["name9"].s;
						}
						if (this.Options.UserGroup == enUserGroup.Renrotro)
						{
							type = dataSet["name8"].s;
						}
						if (type == "")
						{
							type = dataSet["name0"].s;
						}
						old = dataSet["old"].s;
						enSeries serie = this.GetComprData_Series(dataSet["series"].s);
						enComprKind ckind = this.GetComprData_ComprKind(dataSet["comprkind"].s);

						bool skip = false;

						// In EER or PAR mode, types for which GetMiniToolLink returns a link are
						// left out of the list.
						if((this.Input.ModeEER || this.Input.ModePAR) && 
							!string.IsNullOrEmpty(this.GetMiniToolLink(type)))
							skip = true;
						
				        // In the CO2 module's MT step only rows with mot equal to 1 are kept.
				        if (this.InheritedModule == enModulID.CO2 && this.co2step == enCO2Step.MT)
                        {
					        if (dataSet["mot"].i != 1)
					        {
						        skip = true;
					        }
				        }

						if (!skip)
						{
							this.GetComprList_Fill(result, type, old, ref curridx, serie, ckind, ref sameidx, ref simidx);
							// curridx was just advanced by Fill, so defidx records this row's
							// position; a later default type replaces an earlier one.
							if (this.GetComprList_IsDefCompr(type) == true)
							{
								defidx = curridx;
							}
						}
					}
			}
			// An exact match beats a similar one even when the similar one comes later in the
			// list.
			if (sameidx >= 0)
			{
				result.NewItemIndex = sameidx;
			}
			else if (simidx >= 0)
			{
				result.NewItemIndex = simidx;
			}
			// Runs only when neither match set the index and the list has entries; without a
			// default compressor the first entry is chosen.
			if (result.NewItemIndex < 0 && result.Data.Count > 0)
			{
				if (defidx < 0)
				{
					defidx = 0;
				}
				result.NewItemIndex = defidx;
				result.WarningAutoChange = true;
				// Writes the fallback choice back into the input so later calculations use the
				// type that is shown as selected.
				this.Input.ComprType = result.Data[result.NewItemIndex].type;
			}
			return result;
        }

		/// <summary>
		/// Returns an HTML snippet from the info table row whose infoID matches keyName, with
		/// single quotes doubled. Because LIKE is used, % and _ in the key act as wildcards. From
		/// the first row the EN column serves as fallback and the column named by the current
		/// language string is preferred when non-empty. Without a row the result is an empty
		/// string.
		/// </summary>
		public string GetTutorialVideoHtml(string keyName)
        {
			string sql = "SELECT * FROM info WHERE infoID LIKE '" + keyName?.Replace("'", "''") + "'";
			SqlDataBase dbObj = new SqlDataBase();
			SqlDBResult result = dbObj.SqlQuery(sql, null);
			string video = "";
			string embeddedIframe = "";

			if (result.Success && result.Data.Count > 0)
			{
				string lang = Converter.LangStr(this.Options.Lang, false);
				foreach (KeyValuePair<string, SqlDBResult.value> sub in result.Data[0])
				{
					if (sub.Key == "EN")
					{
						video = sub.Value.s;
					}
					if (sub.Key == lang)
					{
						embeddedIframe = sub.Value.s;
					}
				}
			}
			
			if (!String.IsNullOrEmpty(embeddedIframe))
			{
				return embeddedIframe;
			}
			else
			{
				return video;
			}
        }

        // B&P functionality
		protected virtual int GetCircleComprList_MaxCompr(int circleno)
        {
	        // Per-circuit maximum compressor count: 1 and 1 by default, 10 and 0 for modBP, 6 and
	        // 0 for the AWBP family and modAC, and 3 and 3 for modICECHILLER. A 0 means the
	        // circuit takes no compressors.
	        int maxcompr = circleno == 1 ? 1 : 1;

            if (this.Input.ModulID == enModulID.modBP)
            {
                maxcompr = circleno == 1 ? 10 : 0;
            }

            if (this.Input.ModulID == enModulID.modAWBP || this.Input.ModulID == enModulID.modAWBPlow  || this.Input.ModulID == enModulID.modAC)
            {
                maxcompr = circleno == 1 ? 6 : 0;
            }

            if (this.Input.ModulID == enModulID.modICECHILLER)
            {
                maxcompr = circleno == 1 ? 3 : 3;
            }

            return maxcompr;
        }

        /// <summary>
        /// Lighter variant that only copies the available types and runs the filter hook. Unlike
        /// GetCircleComprList it skips the error check, count clamping and PAR slot setup.
        /// </summary>
        public virtual GetCircleComprListResult GetCircleComprList2(bool reset, int circleno, int comprno, enSeries serie, GetComprListResult comprListResult)
        {
	        GetCircleComprListResult result = new GetCircleComprListResult();

            result.SetAvailTypes(comprListResult.Data, 1, 1);            
            GetCircleComprList_Filter(result, circleno, comprno, serie);

            return result;
        }
        /// <summary>
        /// Empty in the base; both list builders call it last, so an override sees the fully filled
        /// result.
        /// </summary>
        protected virtual void GetCircleComprList_Filter(GetCircleComprListResult result, int circleno, int comprno, enSeries serie)
        {
        }
        /// <summary>
        /// Builds the circuit/compressor selection state and also changes Input. It may reset and
        /// clamp the compressor counts and, in PAR mode, rewrite every per-compressor type slot.
        /// </summary>
        public virtual GetCircleComprListResult GetCircleComprList(bool reset, int circleno, int comprno, enSeries serie, GetComprListResult comprListResult)
        {
	        GetCircleComprListResult result = new GetCircleComprListResult();

	        // Available types are copied only from an error-free list; otherwise they keep the
	        // result's defaults.
	        if (comprListResult.ErrorCode == 0)
	        {
		        result.SetAvailTypes(comprListResult.Data, 1, 1);
	        }
	        result.MaxCprCnt1 = this.GetCircleComprList_MaxCompr(1);
	        result.MaxCprCnt2 = this.GetCircleComprList_MaxCompr(2);

	        // A reset starts PAR mode with three compressors in circuit 1 and other modes with
	        // one, always with none in circuit 2.
	        if (reset)
	        {
                if (this.Input.ModePAR == true)
                {
                    this.Input.SetNumbOfCompr(1, 3);
                    this.Input.SetNumbOfCompr(2, 0);
                }

                else
                {
                    this.Input.SetNumbOfCompr(1, 1);
                    this.Input.SetNumbOfCompr(2, 0);
                }
			}
	        result.SelCprCnt1 = this.input.NumbOfCompr1;
	        // Counts above the module maximum are cut back in Input too; e.g. in modBP a stored
	        // circuit-2 count of 2 becomes 0.
	        if (result.SelCprCnt1 > result.MaxCprCnt1)
	        {
		        this.input.SetNumbOfCompr(1, result.MaxCprCnt1);
		        result.SelCprCnt1 = result.MaxCprCnt1;
	        }
	        result.SelCprCnt2 = this.input.NumbOfCompr2;
	        if (result.SelCprCnt2 > result.MaxCprCnt2)
	        {
		        this.input.SetNumbOfCompr(2, result.MaxCprCnt2);
		        result.SelCprCnt2 = result.MaxCprCnt2;
	        }

			// PAR operation mode
			if (this.Input.ModePAR == true)
			{
				// Position of the main compressor type in the circuit-1 list, or 0 when it is
				// missing. It is carried from slot to slot, so a slot whose type is found moves it
				// and later unknown slots copy that position.
				int mainindex = this.FindSameOrSimilarType(result.GetAvailTypes(1, 1), this.Input.ComprType);
				if (mainindex < 0)
				{
					mainindex = 0;
				}
				for (int i = 1; i <= 2; i++)
				{
					// Visits every stored slot of both circuits; slots past the circuit's
					// compressor count, or with no available types, are cleared to null.
					for (int j = 0; j < this.Input.GetSelPerComprArrayCount(i);j++)
					{
                        var cp1 = this.Input.GetSelPerCompr(j, i);
                        if (j < this.Input.GetNumbOfCompr(i) && result.GetAvailTypes(i,comprno).Count > 0)
						{
							int tmpcidx = this.FindSameOrSimilarType(result.GetAvailTypes(i, comprno), cp1.Ctype);
							// When mainindex is out of range for this list and tmpcidx is -1,
							// the else branch falls back to the first entry.
							if (tmpcidx < 0 && result.GetAvailTypes(i, comprno).Count>0 && mainindex < result.GetAvailTypes(i, comprno).Count )
							{
								cp1.Ctext = result.GetAvailTypes(i, comprno)[mainindex].text;
								cp1.Ctype = result.GetAvailTypes(i, comprno)[mainindex].type;
							}
							else
							{
								// Example: the list has 2 entries, mainindex is 3 and the slot's
								// type is missing, so index 0 is used and mainindex becomes 0.
								if (tmpcidx < 0) tmpcidx = 0;
                                cp1.Ctext = result.GetAvailTypes(i, comprno)[tmpcidx].text;
                                cp1.Ctype = result.GetAvailTypes(i, comprno)[tmpcidx].type;
								mainindex = tmpcidx;
							}
						}
						else
						{
							cp1.Ctext = null;
                            cp1.Ctype = null;
						}
                        this.Input.SetSelPerCompr(cp1,j,i);
					}
				}
			}

			// B&P functionality
			result.InclCREnabled1 = false;
	        result.InclCREnabled2 = false;
            // CR inclusion is offered only in modBP and modAC.
            if ((this.Input.ModulID == enModulID.modBP) || (this.Input.ModulID == enModulID.modAC))
            {
                result.InclCREnabled1 = true;
                result.InclCREnabled2 = true;
            }

            // With preselected capacity, a circuit with exactly one compressor has the part option
            // switched off; every other case leaves it on.
            if (this.input.Flags_PreselCapa == true && this.input.NumbOfCompr1 == 1)
            {
                result.PartEnabled1 = false;
            }
            else
            {
                result.PartEnabled1 = true;
            }

            if(this.input.Flags_PreselCapa == true && this.input.NumbOfCompr2 == 1)
            {
                result.PartEnabled2 = false;
            }
            else
            {
                result.PartEnabled2 = true;                
            }
            GetCircleComprList_Filter(result, circleno, comprno, serie);

            return result;
        }

        /// <summary>
        /// Column headings for the operating-point matrix, numbered like value1..value4 there. The
        /// temperature unit comes from Converter.Units for the active unit system. Methods not
        /// listed leave all four headings empty.
        /// </summary>
        public virtual void GetOpPointsMatrixHdLn(out string hdln1, out string hdln2, out string hdln3, out string hdln4)
        {
	        hdln1 = "";
	        hdln2 = "";
	        hdln3 = "";
	        hdln4 = "";
	        string tmp;
	        tmp = Converter.Units(enUnits.T, this.Options.UnitSystem == enUnitSystem.IP);
	        switch (this.input.CalcMethod)
	        {
		        case enCalcMethod.Points1:
		        case enCalcMethod.Points2:
		        case enCalcMethod.Points4:
		        case enCalcMethod.Points6:
			        hdln2 = "to [" + tmp + "]";
			        hdln3 = "tc [" + tmp + "]";
			        break;
		        case enCalcMethod.ESEER:
		        case enCalcMethod.IPLV:
		        case enCalcMethod.prEN14825:
		        case enCalcMethod.EERman:
			        hdln1 = "L [%]";
			        hdln2 = "to [" + tmp + "]";
						// The third column is named after water temperature for water-cooled
						// chillers and after ambient temperature otherwise.
						hdln3 = "t" + ((this.Input.UsageType == enUsageType.ChillerWC) ? "aq" : "amb") + " [" + tmp + "]";
			        hdln4 = "W";
			        break;
		        case enCalcMethod.SEPR:
			        hdln2 = "to [" + tmp + "]";
			        hdln3 = "tamb [" + tmp + "]";
			        break;
	        }
        }
        /// <summary>
        /// Returns four blank editors for one matrix row, constructed with the same -100 and 200
        /// limits that GetOpPointsMatrix sets. They are enabled only for rows below
        /// Input.NumbOfOpPoints.
        /// </summary>
        public virtual EditResult[] GetOpPointsMatrixLine(bool reset, int opPointIndex){
	        EditResult[] res = new EditResult[4];
	        for (int i = 0; i < 4; i++)
	        {
		        res[i] = new EditResult(-100, 200);
		        res[i].Enabled = opPointIndex < this.Input.NumbOfOpPoints;
		        res[i].Unit = Converter.Units(enUnits.T, this.Options.UnitSystem == enUnitSystem.IP);
		        res[i].Value = 0;
		        res[i].Text = "";
            }
	        return res;
        }
        /// <summary>
        /// Builds the operating-point matrix, always with six rows. Input.NumbOfOpPoints is set
        /// from the calculation method and column visibility follows that method. Without reset the
        /// rows show the stored values. With reset, preset values are filled in and written back to
        /// Input.SelPerOpPoints.
        /// </summary>
        public virtual GetOpPointsMatrixResult GetOpPointsMatrix(bool reset = true)
        {
	        GetOpPointsMatrixResult result = new GetOpPointsMatrixResult();
	        result.MaxOpCnt = 6;
	        if (this.Input.SelPerOpPoints == null)
	        {
		        this.Input.SelPerOpPoints = new List<CalculationInput.selperoppointdata>(result.MaxOpCnt);
	        }
            int i;
            CalculationInput.selperoppointdata selop;
            GetOpPointsMatrixResult.oplistdata newdata;


			// A list of any other size is rebuilt with six default entries, which discards all
			// stored values.
			if (this.Input.SelPerOpPoints.Count != result.MaxOpCnt)
	        {
                this.Input.SelPerOpPoints.Clear();
		        for (i = 0; i < result.MaxOpCnt; i++)
		        {
                    selop = new CalculationInput.selperoppointdata();
			        this.Input.SelPerOpPoints.Add(selop);
		        }
	        }
	        result.Min1 = -100;
	        result.Min2 = -100;
	        result.Min3 = -100;
	        result.Min4 = -100;
	        result.Max1 = 200;
	        result.Max2 = 200;
	        result.Max3 = 200;
	        result.Max4 = 200;
	        // Points1 to Points6 use their own count; ESEER, IPLV and EERman use 4, prEN14825 uses
	        // 6, SEPR uses 5, and anything else uses 1.
	        switch (this.input.CalcMethod)
	        {
		        case enCalcMethod.Points1:
			        this.input.NumbOfOpPoints = 1;
			        break;
		        case enCalcMethod.Points2:
			        this.input.NumbOfOpPoints = 2;
			        break;
		        case enCalcMethod.Points4:
			        this.input.NumbOfOpPoints = 4;
			        break;
		        case enCalcMethod.Points6:
			        this.input.NumbOfOpPoints = 6;
			        break;
		        case enCalcMethod.ESEER:
			        this.input.NumbOfOpPoints = 4;
			        break;
		        case enCalcMethod.IPLV:
			        this.input.NumbOfOpPoints = 4;
			        break;
		        case enCalcMethod.prEN14825:
			        this.input.NumbOfOpPoints = 6;
			        break;
		        case enCalcMethod.EERman:
			        this.input.NumbOfOpPoints = 4;
			        break;
		        case enCalcMethod.SEPR:
			        this.input.NumbOfOpPoints = 5;
			        break;
		        default:
			        this.input.NumbOfOpPoints = 1;
			        break;
	        }
	        result.SelOpCnt = this.input.NumbOfOpPoints;
	        // Keeps the selected count from exceeding the six rows that are built.
	        if (result.SelOpCnt > result.MaxOpCnt)
	        {
		        result.SelOpCnt = this.input.NumbOfOpPoints = result.MaxOpCnt;
	        }
	        string hdln1 = "", hdln2 = "", hdln3 = "", hdln4 = "";
	        this.GetOpPointsMatrixHdLn(out hdln1, out hdln2, out hdln3, out hdln4);
	        result.hdln1 = hdln1;
	        result.hdln2 = hdln2;
	        result.hdln3 = hdln3;
	        result.hdln4 = hdln4;
                result.Data.Clear();
	        // All six rows are built even when fewer points are used; rows past the count still
	        // carry stored or preset values.
	        for (i = 0; i < result.MaxOpCnt; i++)
	        {
                newdata = new GetOpPointsMatrixResult.oplistdata();
		        // By default only the two temperature columns are shown and editable.
		        newdata.visible1 = false;
		        newdata.enabled1 = false;
		        newdata.visible2 = true;
		        newdata.enabled2 = true;
		        newdata.visible3 = true;
		        newdata.enabled3 = true;
		        newdata.visible4 = false;
		        newdata.enabled4 = false;
		        // ESEER, IPLV and prEN14825 show load and weight but lock the third column and
		        // leave weight read-only. EERman makes weight editable, and SEPR locks both
		        // temperatures.
		        switch (this.input.CalcMethod)
		        {
			        case enCalcMethod.ESEER:
			        case enCalcMethod.IPLV:
			        case enCalcMethod.prEN14825:
				        newdata.visible1 = true;
				        newdata.enabled3 = false;
				        newdata.visible4 = true;
				        break;
			        case enCalcMethod.EERman:
				        newdata.visible1 = true;
				        newdata.visible4 = true;
				        newdata.enabled4 = true;
				        break;
			        case enCalcMethod.SEPR:
				        newdata.enabled2 = false;
				        newdata.enabled3 = false;
				        break;
		        }
		        // Returns early with error -1111 and no further rows when the stored list is
		        // shorter than the row index.
		        if (i >= this.input.SelPerOpPoints.Count)
		        {
			        result.ErrorCode = -1111;
			        result.ErrorText = "Ungültiger Index";
			        return result;
		        }
		        selop = this.input.SelPerOpPoints[i];
		        newdata.value1 = selop.Load;
		        newdata.value2 = selop.Temp0;
		        newdata.value3 = selop.TempCA;
		        newdata.value4 = selop.Wght;
		        if (reset)
		        {
			        switch (this.input.CalcMethod)
			        {
				        case enCalcMethod.Points1:
				        case enCalcMethod.Points2:
				        case enCalcMethod.Points4:
				        case enCalcMethod.Points6:
					        newdata.value1 = 0;
					        // Only the second row in modBP and modAC gets a fixed pair of -10/25
					        // in SI or 20/75 in IP. Every other row takes Input.Temp0 and
					        // Input.TempCond.
					        if (i == 1 && (this.Input.ModulID == enModulID.modBP 
								        || this.Input.ModulID == enModulID.modAC))
							{
								if (this.Options.UnitSystem == enUnitSystem.IP){
									newdata.value2 = 20;
									newdata.value3 = 75;
								}
								else{
									newdata.value2 = -10;
									newdata.value3 = 25;
								}
							}else{
								newdata.value2 = this.input.Temp0;
								newdata.value3 = this.input.TempCond;
							}
						newdata.value4 = 0;
						break;
			        case enCalcMethod.ESEER:
				        // Rows 0 to 3 get loads of 100, 75, 50 and 25 and weights of 0.03, 0.33,
				        // 0.41 and 0.23, which sum to 1.00. The second value is set for every row
				        // in both chiller usages, but rows 4 and 5 keep their stored load, third
				        // value and weight.
				        if (i == 0)
				        {
					        newdata.value1 = 100;
				        }
				        else if (i == 1)
				        {
					        newdata.value1 = 75;
				        }
				        else if (i == 2)
				        {
					        newdata.value1 = 50;
				        }
				        else if (i == 3)
				        {
					        newdata.value1 = 25;
				        }
				        // For usage types other than the two chiller kinds the temperature columns
				        // keep their stored values.
				        if (this.input.UsageType == enUsageType.ChillerWC)
				        {
					        newdata.value2 = this.Options.UnitSystem == enUnitSystem.SI ? 6 : 43;
					        if (i == 0)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 30 : 86;
					        }
					        else if (i == 1)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 26 : 78.8;
					        }
					        else if (i == 2)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 22 : 71.6;
					        }
					        else if (i == 3)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 18 : 64.4;
					        }
				        }
				        if (this.input.UsageType == enUsageType.ChillerAC)
				        {
					        newdata.value2 = this.Options.UnitSystem == enUnitSystem.SI ? 3 : 38;
					        if (i == 0)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 35 : 95;
					        }
					        else if (i == 1)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 30 : 86;
					        }
					        else if (i == 2)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 25 : 77;
					        }
					        else if (i == 3)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 20 : 68;
					        }
				        }
				        if (i == 0)
				        {
					        newdata.value4 = 0.03;
				        }
				        else if (i == 1)
				        {
					        newdata.value4 = 0.33;
				        }
				        else if (i == 2)
				        {
					        newdata.value4 = 0.41;
				        }
				        else if (i == 3)
				        {
					        newdata.value4 = 0.23;
				        }
				        break;
			        // Same layout as ESEER with its own presets; the weights 0.01, 0.42, 0.45 and
			        // 0.12 also sum to 1.00.
			        case enCalcMethod.IPLV:
				        if (i == 0)
				        {
					        newdata.value1 = 100;
				        }
				        else if (i == 1)
				        {
					        newdata.value1 = 75;
				        }
				        else if (i == 2)
				        {
					        newdata.value1 = 50;
				        }
				        else if (i == 3)
				        {
					        newdata.value1 = 25;
				        }
				        if (this.input.UsageType == enUsageType.ChillerWC)
				        {
					        newdata.value2 = this.Options.UnitSystem == enUnitSystem.SI ? 6.1 : 43;
					        if (i == 0)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 29.4 : 85;
					        }
					        else if (i == 1)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 23.9 : 75;
					        }
					        else if (i == 2)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 18.3 : 65;
					        }
					        else if (i == 3)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 18.3 : 65;
					        }
				        }
				        if (this.input.UsageType == enUsageType.ChillerAC)
				        {
					        newdata.value2 = this.Options.UnitSystem == enUnitSystem.SI ? 3.3 : 38;
					        if (i == 0)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 35 : 95;
					        }
					        else if (i == 1)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 26.7 : 80;
					        }
					        else if (i == 2)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 18.3 : 65;
					        }
					        else if (i == 3)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 12.5 : 55;
					        }
				        }
				        if (i == 0)
				        {
					        newdata.value4 = 0.01;
				        }
				        else if (i == 1)
				        {
					        newdata.value4 = 0.42;
				        }
				        else if (i == 2)
				        {
					        newdata.value4 = 0.45;
				        }
				        else if (i == 3)
				        {
					        newdata.value4 = 0.12;
				        }
				        break;
			        // Every row gets the same values, 6 and 30, in both unit systems, with load
			        // and weight 0.
			        case enCalcMethod.prEN14825:
				        newdata.value1 = 0;
				        newdata.value2 = 6;
				        newdata.value3 = 30;
				        newdata.value4 = 0;
				        break;
			        // Loads and temperatures follow the ESEER pattern, but the weight set depends
			        // on the unit system: SI uses 0.03/0.33/0.41/0.23 and IP uses
			        // 0.01/0.42/0.45/0.12.
			        case enCalcMethod.EERman:
				        if (i == 0)
				        {
					        newdata.value1 = 100;
				        }
				        else if (i == 1)
				        {
					        newdata.value1 = 75;
				        }
				        else if (i == 2)
				        {
					        newdata.value1 = 50;
				        }
				        else if (i == 3)
				        {
					        newdata.value1 = 25;
				        }
				        if (this.input.UsageType == enUsageType.ChillerWC)
				        {
					        newdata.value2 = this.Options.UnitSystem == enUnitSystem.SI ? 6 : 43;
					        if (i == 0)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 30 : 85;
					        }
					        else if (i == 1)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 26 : 75;
					        }
					        else if (i == 2)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 22 : 65;
					        }
					        else if (i == 3)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 18 : 60;
					        }
				        }
				        if (this.input.UsageType == enUsageType.ChillerAC)
				        {
					        newdata.value2 = this.Options.UnitSystem == enUnitSystem.SI ? 3 : 38;
					        if (i == 0)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 35 : 95;
					        }
					        else if (i == 1)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 30 : 80;
					        }
					        else if (i == 2)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 25 : 65;
					        }
					        else if (i == 3)
					        {
						        newdata.value3 = this.Options.UnitSystem == enUnitSystem.SI ? 20 : 55;
					        }
				        }
				        if (this.Options.UnitSystem ==  enUnitSystem.SI){
					        if (i == 0)
					        {
						        newdata.value4 = 0.03;
					        }
					        else if (i == 1)
					        {
						        newdata.value4 = 0.33;
					        }
					        else if (i == 2)
					        {
						        newdata.value4 = 0.41;
					        }
					        else if (i == 3)
					        {
						        newdata.value4 = 0.23;
					        }
					
				        }else{
					        if (i == 0)
					        {
						        newdata.value4 = 0.01;
					        }
					        else if (i == 1)
					        {
						        newdata.value4 = 0.42;
					        }
					        else if (i == 2)
					        {
						        newdata.value4 = 0.45;
					        }
					        else if (i == 3)
					        {
						        newdata.value4 = 0.12;
					        }
				        }

				        break;
				        // Load 0, evaporating value -35 for LowTemp and -10 otherwise. The third
				        // value is 32, 25, 15, 5 and 43 for rows 0 to 4, and row 5 keeps its
				        // stored value.
				        case enCalcMethod.SEPR:
					        newdata.value1 = 0;
					        if (this.Input.UsageType == enUsageType.LowTemp)
					        {
						        newdata.value2 = -35;
					        }
					        else
					        {
						        newdata.value2 = -10;
					        }
					        if (i == 0)
					        {
						        newdata.value3 = 32;
					        }
					        else if (i == 1)
					        {
						        newdata.value3 = 25;
					        }
					        else if (i == 2)
					        {
						        newdata.value3 = 15;
					        }
					        else if (i == 3)
					        {
						        newdata.value3 = 5;
					        }
					        else if (i == 4)
					        {
						        newdata.value3 = 43;
					        }
					        newdata.value4 = 0;
					        break;
			        }
			        // Stores the presets so that a later call without reset shows them.
			        selop.Load = newdata.value1;
			        selop.Temp0 = newdata.value2;
			        selop.TempCA = newdata.value3;
			        selop.Wght = newdata.value4;
			        this.input.SelPerOpPoints[i] = selop;
		        }
		        result.Data.Add(newdata);
	        }
	        return result;
        }

        /// <summary>
        /// Appends one pass count and selects it when it equals Input.PassCount; curridx is
        /// pre-incremented, so the first entry gets 0 when the caller starts at -1.
        /// </summary>
        protected virtual void GetPassCountList_Fill(GetPassCountListResult result, int passcnt, ref int curridx)
        {
            GetPassCountListResult.pcdata newdata;
	        curridx ++;
	        newdata.text = passcnt.ToString();
	        newdata.value = passcnt;
	        result.Data.Add(newdata);
	        if (this.Input.PassCount == newdata.value)
	        {
		        result.NewItemIndex = curridx;
	        }
        }

        /// <summary>
        /// With preselected capacity the list holds a single blank entry with value 0, which is
        /// selected. Otherwise it offers 2 and 4. If neither matches Input.PassCount, 2 at index 0
        /// is selected and WarningAutoChange is set. For example, PassCount 4 selects index 1
        /// without a warning.
        /// </summary>
        public virtual GetPassCountListResult GetPassCountList()
        {
	        GetPassCountListResult result = new GetPassCountListResult();
	        int curridx = -1;
	        int defidx = -1;
	        result.ErrorCode = 0;
	        result.ErrorText = "";
	        result.WarningAutoChange = false;
	        if (this.Input.Flags_PreselCapa == true)
	        {
		        GetPassCountListResult.pcdata newdata;
		        newdata.value = 0;
		        newdata.text = "";
		        result.Data.Add(newdata);
		        result.NewItemIndex = 0;
	        }
	        else
	        {
		        this.GetPassCountList_Fill(result, 2, ref curridx);
		        defidx = curridx;
		        this.GetPassCountList_Fill(result, 4, ref curridx);
		        if (result.NewItemIndex < 0)
		        {
			        result.NewItemIndex = defidx;
			        result.WarningAutoChange = true;
		        }
	        }
	        return result;
        }

        /// <summary>
        /// Appends one mode with its text localized for Options.Lang and selects it when it equals
        /// Input.CondTempCapMode; the index handling matches GetPassCountList_Fill.
        /// </summary>
        protected virtual void GetCondTempCapModeList_Fill(GetCondTempCapModeListResult result, enCondTempCapMode ctcmode, ref int curridx)
        {
	        GetCondTempCapModeListResult.listdata newdata;
	        curridx ++;
	        newdata.text = Converter.CondTempCapMode(ctcmode,this.Options.Lang);
	        newdata.type = ctcmode;
	        result.Data.Add(newdata);
	        if (this.Input.CondTempCapMode == newdata.type)
	        {
		        result.NewItemIndex = curridx;
	        }
        }

	}
}
