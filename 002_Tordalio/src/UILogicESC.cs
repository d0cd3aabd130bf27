using System;

namespace Tordalio
{
    /// <summary>
    /// Input logic for the ESC line: builds the form, chains each change down a fixed sequence of
    /// fields and ends in Update_Visibility.
    /// </summary>
    public class UILogicESC : UILogicBase
	{
		/// <summary>
		/// The Add order sets the form layout; it does not set the update order, which comes from
		/// the ChainUpdate_ overrides below.
		/// </summary>
		public UILogicESC (CalculationBase calc) : base (calc)
		{
			// Produktgruppenselektion laden
			AddInput_Method ();
			// Method and Refrigerant come first because InternalUpdateAll and ChainUpdate_First
			// start the chain at Method.
			AddInput_Refrigerant ();

			AddInput_BaseTemp ();
			AddInput_ComprKind ();
			AddInput_Series ();
			AddInput_UsageType ();

			// Verdichterauswahl
			AddInput_Group (5, "GROUP_ComprSelection", true, true);

			AddInput_Capacity ();
			AddInput_ComprType ();
			AddInput_IncOldTypes ();

			// Auswahl mehrere Verdichter im Kreis
			AddInput_TitleBar (40000, "PAR_Circle\r 1", true); // true = 00000, 00100, ...
			// Each circle list follows its own title bar (40000 for circle 1, 40001 for circle 2);
			// Update_Visibility finds these bars by the same ids.
			AddInput_CircleComprList (1, false);
			AddInput_TitleBar (40001, "PAR_Circle\r 2", true); // true = 00000, 00100, ...
			AddInput_CircleComprList (2, false);

			// Arbeitspunkt
			AddInput_Group (9, "GROUP_OperatingPoint", true, true);
			// CalcMethod is added under the operating-point group, but the chain updates it right
			// after Series, before UsageType.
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
			AddInput_TempDiffCond (); // ESC: TdCond.EER wird angezeigt

			// Leistungsregelung
			AddInput_Group (38, "td_capreg", true, true);

			// Both power-control inputs share group 38 with the power supply; Update_Visibility
			// hides element 38 in PAR and EER mode.
			AddInput_PowerControlNone ();
			AddInput_PowerControlVaripack ();

			// Stromversorgung
			AddInput_Group (38, "GROUP_PowerSupply", true, true);
			AddInput_PowerFrequence ();
			AddInput_MotorVoltage ();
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
		/// A full update enters the chain at its head, Method, so every dependent field is
		/// refreshed once in chain order.
		/// </summary>
		protected override void InternalUpdateAll (bool reset = false)
		{
			Update_Method (UIChainMode.Chained, (reset) ? UIResetMode.Reset : UIResetMode.Normal, null);
		}

		// Stack Overflow vermeiden, falls es auf Rechnerbasis nicht klappt.
		// 10.01.2010: Obacht: Auf C51160 können auch mehr als 10 Revursionen auftreten, z.B. bei NH3, t0 < -38°C, Änderung von BaseTemp. Grund hierfür vermutlich:
		// ComboBox-DDL-Einträge wurden falsch rot (belegt) markiert, was auch keusch ist. Die Balken darunter wurden hierdurch auch rot.
		// Kann aber auch andere Ursachen haben, z.B. Anwender wable schnell unterschiedliche Parameter durch erneutes Anklicken.
		// Ab Version 12.01.2010: updateFirstCounter = 0, falls Wert kleiner 0,  und updateFirstCounter = 0 bei jedem Fehler.
		private int updateFirstCounter;
		/// <summary>
		/// Guards the chained update against runaway re-entry: only the first nine nested calls run
		/// Update_Method, deeper ones are logged and skipped.
		/// </summary>
		protected override void ChainUpdate_First (UIChainMode chain, UIResetMode reset)
		{
			try
			{
				// The counter counts nesting depth, not total calls: it goes up before the update
				// and down after it.
				++updateFirstCounter;
				if (updateFirstCounter < 10)
				{
					Update_Method (chain, reset);
				}
				else
				{
					GlobalOptions.WriteLog ("UILogicESC::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
				}
				--updateFirstCounter;
				// Clamped at zero so the counter cannot drift negative and shift the depth limit.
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

		protected override void ChainUpdate_Method (UIChainMode chain, UIResetMode reset)
		{
			Update_Refrigerants (chain, reset);
		}

		protected override void ChainUpdate_Refrigerants (UIChainMode chain, UIResetMode reset)
		{
			Update_BaseTemp (chain, reset);
		}

		protected override void ChainUpdate_BaseTemp (UIChainMode chain, UIResetMode reset)
		{
			Update_ComprKind (chain, reset);
		}

		protected override void ChainUpdate_ComprKind (UIChainMode chain, UIResetMode reset)
		{
			Update_Series (chain, reset);
		}

		protected override void ChainUpdate_Series (UIChainMode chain, UIResetMode reset)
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
			// Both circle lists lead on to Temp0, so the chain continues whichever circle reports
			// back.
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

		protected override void ChainUpdate_Temp0 (UIChainMode chain, UIResetMode reset)
		{
			Update_TempCond (chain, reset);
		}

		protected override void ChainUpdate_TempCond (UIChainMode chain, UIResetMode reset)
		{
			Update_OpPointsMatrix (chain, reset);
		}

		// ESC hat nach TOpPoint.Matrix nichts verändert -> OK so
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
			Update_PowerControlNone (chain, reset);
		}

		protected override void ChainUpdate_PowerControlNone (UIChainMode chain, UIResetMode reset)
		{
			Update_PowerControlVaripack (chain, reset);
		}

		protected override void ChainUpdate_PowerControlVaripack (UIChainMode chain, UIResetMode reset)
		{
			Update_PowerFrequence (chain, reset);
		}

		protected override void ChainUpdate_PowerFrequence (UIChainMode chain, UIResetMode reset)
		{
			Update_MotorVoltage (chain, reset);
		}

		protected override void ChainUpdate_MotorVoltage (UIChainMode chain, UIResetMode reset)
		{
			// The last link of the chain; visibility is decided only after every field value has
			// been updated.
			Update_Visibility ();
		}

		/// <summary>
		/// Each field's update is re-run only when its visibility actually changes, and Unchained
		/// so the cascade is not started again from here.
		/// </summary>
		private void Update_Visibility ()
		{
			// Method (TOpPoint.Meth) - sichtbar bei PAR oder EER, ansonsten unsichtbar
			InputElement el = FindElement (36);
			// Element 36 is refreshed through Update_CalcMethod and element 37 through
			// Update_UsageType; the ids and update calls must be changed together.
			bool visible = InputData.ModePAR || InputData.ModeEER;
			if (el.IsVisible != visible)
			{
				el.IsVisible = visible;
				Update_CalcMethod (UIChainMode.Unchained, UIResetMode.Normal, el);
			}


			// CalcMethod (TOpPoint.Use) - sichtbar bei EER, ansonsten unsichtbar
			el = FindElement (37);
			visible = InputData.ModeEER;
			if (el.IsVisible != visible)
			{
				el.IsVisible = visible;
				Update_UsageType (UIChainMode.Unchained, UIResetMode.Normal, el);
			}


			// TdSubc bei Berechnungsmethode PAR bzw. EER bzw. falls WRG nicht eingeschaltet ist unsichtbar
			el = FindElement (50);
			// Visibility of element 50 comes from the calculation's own subcooling mode list, not
			// from the input mode flags.
			visible = Calculation.GetLiqTempSubcModeList (false).Visible;
			if (el.IsVisible != visible)
			{
				el.IsVisible = visible;
				Update_TempLiquidSubc (UIChainMode.Unchained, UIResetMode.Normal, el);
			}


			// Alte Typen einbeziehen nur außerhalb von PAR und EER und bei Baureihe XJ bzw. XJH
			el = FindElement (8);
			// Example: Series XJ in neither PAR nor EER mode shows element 8; XJH in PAR mode
			// hides it.
			visible = !InputData.ModePAR && !InputData.ModeEER
				&& (InputData.Series == enSeries.ESC_ESSerie || InputData.Series == enSeries.ESC_ELH);
			if (el.IsVisible != visible)
			{
				el.IsVisible = visible;
				Update_IncOldTypes (UIChainMode.Unchained, UIResetMode.Normal, el);
			}


			// Mehrfachauswahl Kreis-Verdichter 1      NEU
			el = FindElement (40000);
			// Circle title bars are set on every pass with no follow-up update, so they always
			// reflect the current selection.
			el.IsVisible = ShowCircleComprListElements (1); // 1. Kreis



			// Mehrfachauswahl Kreis-Verdichter 2      NEU
			el = FindElement (40001);
			el.IsVisible = ShowCircleComprListElements (2); // 2. Kreis



			// TOpPoint.t0, falls Berechnungsmethode PAR bzw. EER dann unsichtbar
			el = FindElement (10);
			visible = !InputData.ModePAR && !InputData.ModeEER;
			if (el.IsVisible != visible)
			{
				el.IsVisible = visible;
				Update_Temp0 (UIChainMode.Unchained, UIResetMode.Normal, el);
			}


			// TOpPoint.TCond, falls Berechnungsmethode PAR bzw. EER dann unsichtbar
			el = FindElement (11);
			visible = !InputData.ModePAR && !InputData.ModeEER;
			if (el.IsVisible != visible)
			{
				el.IsVisible = visible;
				Update_TempCond (UIChainMode.Unchained, UIResetMode.Normal, el);
			}


			// Arbeitspunkt bei Bedarf als Matrix anzeigen
			ShowOpPointsMatrixElements (); // Visibility setzt sich aus X-Anzeige und UpDownVisibility verknüpft


			// Economizer (EconomizerExists) falls Berechnungsmethode PAR bzw. EER bzw. reale Wert nicht vorhanden dann unsichtbar
			InputElement economizerEl = FindElement (23);
			// Economizer visibility comes from the calculation's check result, not from the mode
			// flags alone.
			CheckResult economizerSubDll = Calculation.GetEconomizerCheck (true);
			if (economizerEl.IsVisible != economizerSubDll.Visible)
			{
				economizerEl.IsVisible = economizerSubDll.Visible;
				Update_Economizer (UIChainMode.Unchained, UIResetMode.Normal, economizerEl);
			}


			// TOpPoint.SubcMethod nur bei Berechnungsmethode PAR bzw. EER sichtbar
			el = FindElement (35);
			visible = InputData.ModePAR || InputData.ModeEER;
			if (el.IsVisible != visible)
			{
				el.IsVisible = visible;
				Update_SubcMethod (UIChainMode.Unchained, UIResetMode.Normal, el);
			}


			// TOpPoint.TdCond nur bei Berechnungsmethode EER sichtbar
			el = FindElement (39);
			visible = InputData.ModeEER;
			if (el.IsVisible != visible)
			{
				el.IsVisible = visible;
				Update_TempDiffCond (UIChainMode.Unchained, UIResetMode.Normal, el);
			}


			// Gruppe 38 unsichtbar, falls Berechnungsmethode PAR bzw. EER
			el = FindElement (38);
			bool visibleGrp = !InputData.ModePAR && !InputData.ModeEER;
			if (el.IsVisible != visibleGrp)
			{
				// Group 38 only has its visibility set; no update call follows.
				el.IsVisible = visibleGrp;
			}
		}

		#endregion

		#region Circle
		/// <summary>
		/// Copies the chosen compressor into slot cno and every later slot up to 9 of the same
		/// circle, then redraws each of those boxes.
		/// </summary>
		protected override void ChangeAllComprSelBoxesInARow (int cno, int circle, int elid, GetComprListResult.comprdata compr)
		{
			CalculationInput.selpercomprdata comprselperkreis = InputData.GetSelPerCompr (cno, circle);
			comprselperkreis.Ctype = compr.type;
			comprselperkreis.Ctext = compr.text;
			InputData.SetSelPerCompr (comprselperkreis, cno, circle);
			// The compressor list is fetched once and reused for every redrawn slot.
			GetComprListResult cl2 = Calculation.GetComprList ();
			for (int elidlast = cno + 1; elidlast < 10; elidlast++)
			{
				InputData.SetSelPerCompr (comprselperkreis, elidlast, circle);
				// Keeps the hundreds part of the element id and swaps in the slot number; example:
				// elid 40103, slot 5 gives 40105.
				int elidl = elid - elid % 100 + elidlast;
				Update_CircleComprList3 (UIChainMode.Unchained, UIResetMode.Normal, null, elidl, compr.serie, cl2);
			}
		}
		#endregion
	}
}
