namespace Tordalio
{
    /// <summary>
    /// Input logic for the CS line: same scheme as ESC, but the chain starts at Series and adds
    /// cooling, discharge-temperature and limit options.
    /// </summary>
    public class UILogicCS : UILogicBase
	{
		/// <summary>
		/// The Add order sets the form layout; the update order comes from the ChainUpdate_
		/// overrides, which start at Series.
		/// </summary>
		public UILogicCS (CalculationBase calc) : base (calc)
		{
			// Arbeitsbereich
			AddInput_Series ();
			AddInput_Refrigerant ();

			// Produktgruppenselektion laden
			AddInput_BaseTemp ();
			AddInput_UsageType ();

			// Verdichterauswahl
			AddInput_Group (5, "GROUP_ComprSelection", true, true);

			AddInput_Capacity ();
			AddInput_ComprType ();
			AddInput_IncOldTypes ();

			// Auswahl mehrere Verdichter im Kreis
			AddInput_TitleBar (40000, "PAR_Circle\r 1", true); // true = 00000, 00100, ...
			AddInput_CircleComprList (1, false);
			AddInput_TitleBar (40001, "PAR_Circle\r 2", true); // true = 00000, 00100, ...
			AddInput_CircleComprList (2, false);

			// Arbeitspunkt
			AddInput_Group (9, "GROUP_OperatingPoint", true, true);
			AddInput_CalcMethod ();
			AddInput_Temp0 ();
			AddInput_TempCond ();
			AddInput_OpPointsMatrix ();

			// Betriebsbedingungen
			AddInput_Group (15, "GROUP_OperatingConditions", true, true);

			AddInput_Economizer ();

			AddInput_SubcMethod ();
			AddInput_TempLiquid ();
			AddInput_TempLiquidSubc ();

			AddInput_TempSuction ();

			AddInput_TempUsefulSuperheat ();
			AddInput_TempDiffCond (); // ECS: TdCond.EER wird angezeigt

			// CS9: Außenzusatzkühler
			AddInput_AdditionalCooling ();

			// CS9: TPCD (TdCond.TPCD)
			AddInput_TempMaxDischarge ();

			// Option steuerbare Verdichter (Search.PowCont)
			AddInput_CapacityRegulation ();

			// Option friktionsfreie Leistungsregelung
			AddInput_SlidingPowerControl ();

			// Option höhere Grenzwerte
			AddInput_ExpandedLimits ();

			// Stromversorgung
			AddInput_Group (38, "GROUP_PowerSupply", true, true);
			AddInput_PowerFrequence ();
			AddInput_MotorVoltage ();
			AddInput_Motorfrequence ();
		}

		#region Events

		/// <summary>
		/// The circle selection is reset before the base handling runs, so the base handling sees
		/// empty circle slots.
		/// </summary>
		protected override void CompressorChanged ()
		{
			ResetCircleCompressor ();

			base.CompressorChanged ();
		}
		#endregion

		#region Kaskade

		/// <summary>
		/// A full update enters the chain at its head, Series.
		/// </summary>
		protected override void InternalUpdateAll (bool reset = false)
		{
			Update_Series (UIChainMode.Chained, (reset) ? UIResetMode.Reset : UIResetMode.Normal, null);
		}

		// Stack Overflow vermeiden, falls es auf Rechnerbasis nicht klappt.
		// 10.01.2010: Obacht: Auf C51160 können auch mehr als 10 Revursionen auftreten, z.B. bei NH3, t0 < -38°C, Änderung von BaseTemp. Grund hierfür vermutlich:
		// ComboBox-DDL-Einträge wurden falsch rot (belegt) markiert, was auch keusch ist. Die Balken darunter wurden hierdurch auch rot.
		// Kann aber auch andere Ursachen haben, z.B. Anwender wable schnell unterschiedliche Parameter durch erneutes Anklicken.
		// Ab Version 12.01.2010: updateFirstCounter = 0, falls Wert kleiner 0,  und updateFirstCounter = 0 bei jedem Fehler.
		private int updateFirstCounter;
		/// <summary>
		/// Guards the chained update against runaway re-entry: only the first nine nested calls run
		/// Update_Series, deeper ones are logged and skipped.
		/// </summary>
		protected override void ChainUpdate_First (UIChainMode chain, UIResetMode reset)
		{
			try
			{
				++updateFirstCounter;
				if (updateFirstCounter < 10)
				{
					Update_Series (chain, reset);
				}
				else
				{
					GlobalOptions.WriteLog ("UILogicCS::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
				}
				// Clamped at zero so the counter cannot drift negative and shift the depth limit.
				--updateFirstCounter;
				if (updateFirstCounter < 0)
				{
					updateFirstCounter = 0;
				}
			}
			catch
			{
				// On any exception the counter is reset to zero, because the decrement above is
				// skipped; without this each failure would use up one level of the limit.
				updateFirstCounter = 0;
				throw;
			}
		}

		protected override void ChainUpdate_Series (UIChainMode chain, UIResetMode reset)
		{
			Update_Refrigerants (chain, reset);
		}

		protected override void ChainUpdate_Refrigerants (UIChainMode chain, UIResetMode reset)
		{
			Update_BaseTemp (chain, reset);
		}

		protected override void ChainUpdate_BaseTemp (UIChainMode chain, UIResetMode reset)
		{
			Update_CalcMethod (chain, reset);
		}

		protected override void ChainUpdate_CalcMethod (UIChainMode chain, UIResetMode reset)
		{
			Update_UsageType (chain, reset);
		}

		protected override void ChainUpdate_UsageType (UIChainMode chain, UIResetMode reset)
		{
			Update_Capacity (chain, reset);
		}

		protected override void ChainUpdate_Capacity (UIChainMode chain, UIResetMode reset)
		{
			Update_ComprType (chain, reset);
		}

		protected override void ChainUpdate_ComprType (UIChainMode chain, UIResetMode reset)
		{
			Update_IncOldTypes (chain, reset);
		}

		protected override void ChainUpdate_IncOldTypes (UIChainMode chain, UIResetMode reset)
		{
			Update_CircleComprList (chain, reset, false);
		}

		protected override void ChainUpdate_CircleComprList1 (UIChainMode chain, UIResetMode reset)
		{
			Update_Temp0 (chain, reset);
		}

		protected override void ChainUpdate_CircleComprList2 (UIChainMode chain, UIResetMode reset)
		{
			Update_Temp0 (chain, reset);
		}

		/// <summary>
		/// Like lists 1 and 2, list 3 continues with Temp0.
		/// </summary>
		protected override void ChainUpdate_CircleComprList3 (UIChainMode chain, UIResetMode reset)
		{
			Update_Temp0 (chain, reset);
		}

		protected override void ChainUpdate_Temp0 (UIChainMode chain, UIResetMode reset)
		{
			// Dropdown mit TCond (abhängig von Berechnungsmethode, Tcond.PAR, Tcond.EER) wird angezeigt
			Update_TempCond (chain, reset);
		}

		protected override void ChainUpdate_TempCond (UIChainMode chain, UIResetMode reset)
		{
			Update_OpPointsMatrix (chain, reset);
		}

		// nichts verändert -> OK so
		protected override void ChainUpdate_OpPointsMatrix_Hdln (UIChainMode chain, UIResetMode reset)
		{
			Update_Economizer (chain, reset);
		}

		protected override void ChainUpdate_OpPointsMatrix_Line (UIChainMode chain, UIResetMode reset)
		{
			Update_Economizer (chain, reset);
		}

		protected override void ChainUpdate_Economizer (UIChainMode chain, UIResetMode reset)
		{
			Update_SubcMethod (chain, reset);
		}

		protected override void ChainUpdate_SubcMethod (UIChainMode chain, UIResetMode reset)
		{
			Update_TempLiquid (chain, reset);
		}

		protected override void ChainUpdate_TempLiquid (UIChainMode chain, UIResetMode reset)
		{
			Update_TempLiquidSubc (chain, reset);
		}

		protected override void ChainUpdate_TempLiquidSubc (UIChainMode chain, UIResetMode reset)
		{
			Update_TempSuction (chain, reset);
		}

		protected override void ChainUpdate_TempSuction (UIChainMode chain, UIResetMode reset)
		{
			Update_TempUsefulSuperheat (chain, reset);
		}

		protected override void ChainUpdate_TempUsefulSuperheat (UIChainMode chain, UIResetMode reset)
		{
			Update_TempDiffCond (chain, reset);
		}

		protected override void ChainUpdate_TempDiffCond (UIChainMode chain, UIResetMode reset)
		{
			Update_PowerFrequence (chain, reset);
		}

		protected override void ChainUpdate_PowerFrequence (UIChainMode chain, UIResetMode reset)
		{
			Update_MotorVoltage (chain, reset);
		}

		protected override void ChainUpdate_MotorVoltage (UIChainMode chain, UIResetMode reset)
		{
			Update_MotorFrequence (chain, reset);
		}

		protected override void ChainUpdate_MotorFrequence (UIChainMode chain, UIResetMode reset)
		{
			Update_AdditionalCooling (chain, reset);
		}

		protected override void ChainUpdate_AdditionalCooling (UIChainMode chain, UIResetMode reset)
		{
			Update_TempMaxDischarge (chain, reset);
		}

		protected override void ChainUpdate_TempMaxDischarge (UIChainMode chain, UIResetMode reset)
		{
			// ExpandedLimits is the end of the main chain and hands on to Update_Visibility.
			Update_ExpandedLimits (chain, reset);
		}

		// Ende Hauptkaskade

		protected override void ChainUpdate_CapacityRegulation (UIChainMode chain, UIResetMode reset)
		{
			// keine Kaskade
		}

		/// <summary>
		/// Left empty on purpose: updates to these options must not start the main chain again.
		/// </summary>
		protected override void ChainUpdate_SlidingPowerControl (UIChainMode chain, UIResetMode reset)
		{
			// keine Kaskade
		}

		protected override void ChainUpdate_ExpandedLimits (UIChainMode chain, UIResetMode reset)
		{
			Update_Visibility (chain, reset);
		}

		/// <summary>
		/// Every element lookup is null-checked, so this runs even when an input was not added to
		/// the form.
		/// </summary>
		private void Update_Visibility (UIChainMode chain, UIResetMode reset)
		{
			// Leistungsregelung für sterbare / nicht steuerbare Verdichter
			InputElement el = FindElement (29);
			if (el != null)
			{
				GetCapacityRegulationListResult cr = Calculation.GetCapacityRegulationList ();
				if (el.IsVisible != cr.Visible)
				{
					el.IsVisible = cr.Visible;
				}
				// Capacity regulation is updated on every pass while it is visible, not only when
				// its visibility changes.
				if (el.IsVisible)
				{
					Update_CapacityRegulation (UIChainMode.Unchained, UIResetMode.Normal, el);
				}
			}

			// Friktionsfreie Leistungsregelung
			el = FindElement (58);
			if (el != null)
			{
				// ab CS9 gibts es friktionsfreie Leistungregelung wohl bei allen Verdichtertypen - genauere Prüfung erfolgt nach Berechnung
				bool visible = ((CalculationCS)Calculation).HasSteplessCapacityControl;
				if (el.IsVisible != visible)
				{
					el.IsVisible = visible;
				}
				if (el.IsVisible)
				{
					// Unlike the other fields, sliding power control gets the caller's chain and
					// reset modes passed through.
					Update_SlidingPowerControl (chain, reset);
				}
			}

			// höhere Grenzwerte, falls Auswahl Verdichter erfolgt ist
			el = FindElement (27);
			if (el != null)
			{
				CheckResult expLimits = Calculation.GetExpandedLimitsCheck (true);
				if (el.IsVisible != expLimits.Visible)
				{
					el.IsVisible = expLimits.Visible;
					Update_ExpandedLimits (UIChainMode.Unchained, UIResetMode.Normal, el);
				}
			}

			// Alte Typen einbeziehen 
			el = FindElement (8);
			if (el != null)
			{
				// CS: Alte Typen einbeziehen gibt es ab CS9
				CheckResult expLimits = Calculation.GetInclOldCheck (true);
				if (el.IsVisible != expLimits.Visible)
				{
					el.IsVisible = expLimits.Visible;
					Update_IncOldTypes (UIChainMode.Unchained, UIResetMode.Normal, el);
				}
			}

			// Method (TOpPoint.Meth)
			// Sichtbar bei PAR oder EER, ansonsten unsichtbar
			el = FindElement (36);
			if (el != null)
			{
				bool visible = InputData.ModePAR || InputData.ModeEER;
				if (el.IsVisible != visible)
				{
					el.IsVisible = visible;
					Update_CalcMethod (UIChainMode.Unchained, UIResetMode.Normal, el);
				}
			}

			// CalcMethod (TOpPoint.Use)
			// Sichtbar bei EER, ansonsten unsichtbar
			el = FindElement (37);
			if (el != null)
			{
				bool visible = InputData.ModeEER;
				if (el.IsVisible != visible)
				{
					el.IsVisible = visible;
					Update_UsageType (UIChainMode.Unchained, UIResetMode.Normal, el);
				}
			}

			// Economizer (EconomizerExists) - falls Berechnungsmethode PAR bzw. EER dann unsichtbar
			el = FindElement (23);
			if (el != null)
			{
				bool visible = !InputData.ModePAR && !InputData.ModeEER;
				if (el.IsVisible != visible)
				{
					el.IsVisible = visible;
					Update_Economizer (UIChainMode.Unchained, UIResetMode.Normal, el);
				}
			}

			// TOpPoint.SubcMethod nur bei Berechnungsmethode PAR bzw. EER sichtbar
			el = FindElement (35);
			if (el != null)
			{
				bool visible = InputData.ModePAR || InputData.ModeEER;
				if (el.IsVisible != visible)
				{
					el.IsVisible = visible;
					Update_SubcMethod (UIChainMode.Unchained, UIResetMode.Normal, el);
				}
			}

			// Mehrfachauswahl Kreis-Verdichter 1 
			el = FindElement (40000);
			if (el != null)
			{
				el.IsVisible = ShowCircleComprListElements (1); // 1. Kreis
			}

			// Mehrfachauswahl Kreis-Verdichter 2 
			el = FindElement (40001);
			if (el != null)
			{
				el.IsVisible = ShowCircleComprListElements (2); // 2. Kreis
			}

			// TOpPoint.t0, falls Berechnungsmethode PAR bzw. EER dann unsichtbar
			el = FindElement (10);
			if (el != null)
			{
				bool visible = !InputData.ModePAR && !InputData.ModeEER;
				if (el.IsVisible != visible)
				{
					el.IsVisible = visible;
					Update_Temp0 (UIChainMode.Unchained, UIResetMode.Normal, el);
				}
			}

			// TOpPoint.TCond, falls Berechnungsmethode PAR bzw. EER dann unsichtbar
			el = FindElement (11);
			if (el != null)
			{
				bool visible = !InputData.ModePAR && !InputData.ModeEER;
				if (el.IsVisible != visible)
				{
					el.IsVisible = visible;
					Update_TempCond (UIChainMode.Unchained, UIResetMode.Normal, el);
				}
			}

			// Arbeitspunkt bei Bedarf als Matrix anzeigen
			ShowOpPointsMatrixElements (); // Visibility setzt sich aus X-Anzeige und UpDownVisibility verknüpft

			// TOpPoint.TdSubc
			el = FindElement (50);
			if (el != null)
			{
				// sichtbar nur bei der Unterkühlungsmethode tCond_tLiq
				bool visible = InputData.SubcMethod == enSubcMethod.ECO;
				if (el.IsVisible != visible)
				{
					el.IsVisible = visible;
					Update_TempLiquidSubc (UIChainMode.Unchained, UIResetMode.Normal, el);
				}
			}

			// TOpPoint.dTCond, nur bei Berechnungsmethode EER sichtbar
			el = FindElement (39);
			if (el != null)
			{
				bool visible = InputData.ModeEER;
				if (el.IsVisible != visible)
				{
					el.IsVisible = visible;
					Update_TempDiffCond (UIChainMode.Unchained, UIResetMode.Normal, el);
				}
			}
		}
		#endregion
	}
}
