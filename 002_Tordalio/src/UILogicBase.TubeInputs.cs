/*
 * Builds and refreshes the tube and evaporator input rows of the UI logic: numeric rows with a
 * unit, combo-box rows filled from lists, and checkboxes. Every input follows one pattern:
 * AddInput_X builds an InputElement, hooks ChangeEvent_X, appends the element to InputElements and
 * runs Update_X unchained with a reset. Update_X copies the value, limits or list from Calculation
 * into the row's fields, and for combo rows it writes the selection back to InputData.
 * ChangeEvent_X stores a user edit in the shared InputData between BeginDataUpdate and
 * EndDataUpdate. It then calls the empty virtual ChainUpdate_X, which subclasses override to
 * refresh dependent rows.
 */
using UIElement = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tordalio
{
	public partial class UILogicBase
	{
		//-------------------------------------------------------------------------
		#region class UILogicTube

		/// <summary>
		/// Input "Mean evaporating temperature" 
		/// </summary>
		protected void AddInput_EvapTempMean()
		{
			// Field order is 0 label, 1 number, 2 unit label. Update_EvapTempMean relies on that
			// order when it casts Fields[1] to InputNumber, and so does the handler when it checks
			// fieldIndex 1. The unit label starts without text and gets it from the calculation
			// result.
			InputElement el = new InputElement( UIElement.EvapTempMean, InputElementType.LabelEditLabel, true,
				new InputLabel( Calculation.Options.Lang, "labTeMean", localize: true, enabled: true ),
				new InputNumber( Calculation.Options.Lang, InputData.EvapTempMean ),
				new InputLabel( Calculation.Options.Lang ) );
			// The handler is attached before the element joins InputElements, so every later edit
			// of this row goes through ChangeEvent_EvapTempMean.
			el.ChangeEvent += ChangeEvent_EvapTempMean;
			InputElements.Add( el );
			// The first refresh is Unchained with Reset. The calculation getter receives true, and
			// ChainUpdate_EvapTempMean is not called while the row is being built.
			Update_EvapTempMean( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		/// <summary>
		/// Update For Evap Temperature
		/// </summary>
		protected void Update_EvapTempMean( UIChainMode chain, UIResetMode reset, InputElement el = null )
		{
			// el is passed by ref, so CanFindElement can substitute the element for this id when
			// the caller leaves the default null. A false return skips the whole update, including
			// the chain step.
			if( CanFindElement( ref el, UIElement.EvapTempMean ) )
			{
				// Only UIResetMode.Reset passes true to the calculation getter; Normal passes
				// false.
				EditResult result = Calculation.GetEvapTempMean( reset == UIResetMode.Reset );

				// Limits, text, value and unit are copied only on ErrorCode 0. On any other code
				// the row keeps what it showed before, but the chain step below still runs.
				// Example: Min -40, Max 10 and Value -5 give the edit box the bounds -40 to 10,
				// show -5, and put the result's unit into field 2.
				if( result.ErrorCode == 0 )
				{
					InputNumber inp = (InputNumber)el.Fields[1];
					inp.Minimum = result.Min;
					inp.Maximum = result.Max;
					inp.AutoText = result.Text;
					// This method never writes InputData.EvapTempMean itself; the stored value is
					// set only in the change handler below.
					el.SetField( 1, result.Value );
					el.SetField( 2, result.Unit );
				}
				// Dependent rows are only pushed from a Chained update. An Unchained update
				// refreshes this row alone.
				if( chain == UIChainMode.Chained )
					ChainUpdate_EvapTempMean( chain, reset );
			}
		}

		/// <summary>
		/// Empty hook that a subclass overrides to refresh rows depending on the mean evaporating
		/// temperature. It is reached from a Chained update and from the change handler.
		/// </summary>
		protected virtual void ChainUpdate_EvapTempMean( UIChainMode chain, UIResetMode reset )
		{
		}

		/// <summary>
		/// Only field 1, the number, is acted on, so events reported for the label or unit fields
		/// fall through with no effect.
		/// </summary>
		private void ChangeEvent_EvapTempMean( object sender, InputChangeEventArgs e )
		{
			if( e.fieldIndex == 1 )
			{
				// The cast expects e.value to be a boxed double; any other boxed type throws
				// InvalidCastException.
				double kx = (double)e.value;
				// An unchanged value returns without opening a data update or running the chain,
				// so entering the same number again does nothing.
				if( InputData.EvapTempMean != kx )
				{
					// Numeric handlers open the update with (false, true), while the combo and
					// checkbox handlers below use (false, false).
					BeginDataUpdate( false, true );
					// try/finally keeps BeginDataUpdate and EndDataUpdate paired even if a
					// ChainUpdate override throws.
					try
					{
						InputData.EvapTempMean = kx;
						// The hook is called Chained with Normal reset, so an override can tell a
						// user edit apart from the Reset refresh made at construction.
						ChainUpdate_EvapTempMean( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}
		}


		/// <summary>
		/// Input "Superheating" 
		/// </summary>
		protected void AddInput_Superheating()
		{
			// Same three-field layout as the evaporating temperature row, except that the number
			// field is created with enabled set explicitly.
			InputElement el = new InputElement( UIElement.Superheating, InputElementType.LabelEditLabel, true,
				new InputLabel( Calculation.Options.Lang, "labDTSuperH", localize: true, enabled: true ),
				new InputNumber( Calculation.Options.Lang, InputData.Superheating, enabled: true ),
				new InputLabel( Calculation.Options.Lang ) );
			el.ChangeEvent += ChangeEvent_Superheating;
			InputElements.Add( el );
			// As with every row in this file, the initial refresh is Unchained, so no chain hook
			// fires while the row is being built.
			Update_Superheating( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		/// <summary>
		/// Update For Superheating
		/// </summary>
		protected void Update_Superheating( UIChainMode chain, UIResetMode reset, InputElement el = null )
		{
			// The refresh matches the evaporating temperature row, with GetSuperheating as the
			// source. InputData.Superheating is not written here.
			if( CanFindElement( ref el, UIElement.Superheating ) )
			{
				EditResult result = Calculation.GetSuperheating( reset == UIResetMode.Reset );

				if( result.ErrorCode == 0 )
				{
					InputNumber inp = (InputNumber)el.Fields[1];
					inp.Minimum = result.Min;
					inp.Maximum = result.Max;
					inp.AutoText = result.Text;
					el.SetField( 1, result.Value );
					el.SetField( 2, result.Unit );
				}
				// A Chained call hands its own chain and reset values on to the hook unchanged.
				if( chain == UIChainMode.Chained )
					ChainUpdate_Superheating( chain, reset );
			}
		}

		protected virtual void ChainUpdate_Superheating( UIChainMode chain, UIResetMode reset )
		{
		}

		/// <summary>
		/// Follows the same guarded flow as the evaporating temperature handler and writes only
		/// InputData.Superheating before the chain hook.
		/// </summary>
		private void ChangeEvent_Superheating( object sender, InputChangeEventArgs e )
		{
			if( e.fieldIndex == 1 )
			{
				double kx = (double)e.value;
				if( InputData.Superheating != kx )
				{
					BeginDataUpdate( false, true );
					try
					{
						InputData.Superheating = kx;
						ChainUpdate_Superheating( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}
		}


		/// <summary>
		/// Input "SUCSUR" / "Maximum pressure drop evaporator gas"
		/// </summary>
		protected void AddInput_MaxHEXPressureDrop()
		{
			// The row keeps the standard label, number and unit layout and also gets an info
			// button.
			InputElement el = new InputElement( UIElement.MaxHEXPressureDrop, InputElementType.LabelEditLabel, true,
				new InputLabel( Calculation.Options.Lang, "labDpRMax", localize: true, enabled: true ),
				new InputNumber( Calculation.Options.Lang, InputData.MaxHEXPressureDrop, enabled: true ),
				new InputLabel( Calculation.Options.Lang ) );
			el.ChangeEvent += ChangeEvent_MaxHEXPressureDrop;
			// The info button is attached as ActionButton1 and has no handler in this file. Its
			// ButtonType marks it as an info button, and ButtonAction carries MaxHEXDp to identify
			// it.
			el.ActionButton1 = new InputButton( Calculation.Options.Lang, "Show Info", localize: false )
			{
				ButtonType = UILogicButtonType.InfoButton,
				ButtonAction = UILogicButtonAction.MaxHEXDp
			};
			InputElements.Add( el );
			Update_MaxHEXPressureDrop( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		/// <summary>
		/// Update For Max. pressure drop evaporator gas
		/// </summary>
		protected void Update_MaxHEXPressureDrop( UIChainMode chain, UIResetMode reset, InputElement el = null )
		{
			if( CanFindElement( ref el, UIElement.MaxHEXPressureDrop ) )
			{
				// Visibility is recomputed from InputData.Flags_PreselCapa on every refresh. The
				// value and limits are still fetched and shown when the row is hidden.
				el.IsVisible = InputData.Flags_PreselCapa;
				// The reset flag works the same way as for the other numeric rows: only
				// UIResetMode.Reset asks the getter with true.
				EditResult result = Calculation.GetMaxHEXPressureDrop( reset == UIResetMode.Reset );

				if( result.ErrorCode == 0 )
				{
					InputNumber inp = (InputNumber)el.Fields[1];
					inp.Minimum = result.Min;
					inp.Maximum = result.Max;
					inp.AutoText = result.Text;
					el.SetField( 1, result.Value );
					el.SetField( 2, result.Unit );
				}
				if( chain == UIChainMode.Chained )
					ChainUpdate_MaxHEXPressureDrop( chain, reset );
			}
		}

		protected virtual void ChainUpdate_MaxHEXPressureDrop( UIChainMode chain, UIResetMode reset )
		{
		}

		/// <summary>
		/// Writes InputData.MaxHEXPressureDrop only when the number in field 1 differs from the
		/// stored one, then runs the chain hook inside the data update.
		/// </summary>
		private void ChangeEvent_MaxHEXPressureDrop( object sender, InputChangeEventArgs e )
		{
			if( e.fieldIndex == 1 )
			{
				double kx = (double)e.value;
				if( InputData.MaxHEXPressureDrop != kx )
				{
					BeginDataUpdate( false, true );
					try
					{
						InputData.MaxHEXPressureDrop = kx;
						ChainUpdate_MaxHEXPressureDrop( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}
		}


		/// <summary>
		/// Input "Fouling factor"
		/// </summary>
		protected void AddInput_FoulingFactor()
		{
			// Built like the other numeric rows, with FoulingFactor as the element id.
			InputElement el = new InputElement( UIElement.FoulingFactor, InputElementType.LabelEditLabel, true,
				new InputLabel( Calculation.Options.Lang, "LabFoulR", localize: true, enabled: true ),
				new InputNumber( Calculation.Options.Lang, InputData.FoulingFactor, enabled: true ),
				new InputLabel( Calculation.Options.Lang ) );
			el.ChangeEvent += ChangeEvent_FoulingFactor;
			InputElements.Add( el );
			Update_FoulingFactor( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		/// <summary>
		/// Update For Fouling Factor
		/// </summary>
		protected void Update_FoulingFactor( UIChainMode chain, UIResetMode reset, InputElement el = null )
		{
			if( CanFindElement( ref el, UIElement.FoulingFactor ) )
			{
				// The row is visible only for users in Usergroup_SQD. Hiding it leaves
				// InputData.FoulingFactor untouched, since this update never writes it.
				el.IsVisible = Calculation.User.Usergroup_SQD;
				EditResult result = Calculation.GetFoulingFactor( reset == UIResetMode.Reset );

				if( result.ErrorCode == 0 )
				{
					InputNumber inp = (InputNumber)el.Fields[1];
					inp.Minimum = result.Min;
					inp.Maximum = result.Max;
					inp.AutoText = result.Text;
					el.SetField( 1, result.Value );
					el.SetField( 2, result.Unit );
				}
				if( chain == UIChainMode.Chained )
					ChainUpdate_FoulingFactor( chain, reset );
			}
		}

		protected virtual void ChainUpdate_FoulingFactor( UIChainMode chain, UIResetMode reset )
		{
		}

		/// <summary>
		/// A number in field 1 that equals the stored fouling factor is ignored; any other value is
		/// stored and passed to the chain hook.
		/// </summary>
		private void ChangeEvent_FoulingFactor( object sender, InputChangeEventArgs e )
		{
			if( e.fieldIndex == 1 )
			{
				double kx = (double)e.value;
				if( InputData.FoulingFactor != kx )
				{
					BeginDataUpdate( false, true );
					try
					{
						InputData.FoulingFactor = kx;
						ChainUpdate_FoulingFactor( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}
		}


		/// <summary>
		/// Built like the fouling factor row; its refresh ties visibility to the same Usergroup_SQD
		/// condition.
		/// </summary>
		protected void AddInput_OilViscosity() // For SQD globally
		{
			InputElement el = new InputElement( UIElement.OilViscosity, InputElementType.LabelEditLabel, true,
				new InputLabel( Calculation.Options.Lang, "labOilVisc", localize: true, enabled: true ),
				new InputNumber( Calculation.Options.Lang, InputData.OilViscosity, enabled: true ),
				new InputLabel( Calculation.Options.Lang ) );
			el.ChangeEvent += ChangeEvent_OilViscosity;
			InputElements.Add( el );
			Update_OilViscosity( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		protected void Update_OilViscosity( UIChainMode chain, UIResetMode reset, InputElement el = null ) // For SQD globally
		{
			if( CanFindElement( ref el, UIElement.OilViscosity ) )
			{
				el.IsVisible = Calculation.User.Usergroup_SQD;
				// The getter result is applied only on ErrorCode 0, like the other numeric rows.
				EditResult result = Calculation.GetOilViscosity( reset == UIResetMode.Reset );

				if( result.ErrorCode == 0 )
				{
					InputNumber inp = (InputNumber)el.Fields[1];
					inp.Minimum = result.Min;
					inp.Maximum = result.Max;
					inp.AutoText = result.Text;
					el.SetField( 1, result.Value );
					el.SetField( 2, result.Unit );
				}
				if( chain == UIChainMode.Chained )
					ChainUpdate_OilViscosity( chain, reset );
			}
		}

		protected virtual void ChainUpdate_OilViscosity( UIChainMode chain, UIResetMode reset )
		{
		}

		/// <summary>
		/// Stores the new oil viscosity and runs ChainUpdate_OilViscosity inside a paired data
		/// update.
		/// </summary>
		private void ChangeEvent_OilViscosity( object sender, InputChangeEventArgs e )
		{
			if( e.fieldIndex == 1 )
			{
				double kx = (double)e.value;
				if( InputData.OilViscosity != kx )
				{
					BeginDataUpdate( false, true );
					try
					{
						InputData.OilViscosity = kx;
						ChainUpdate_OilViscosity( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}
		}


		/// <summary>
		/// Input "Tube Material"
		/// </summary>
		protected void AddInput_TubeMaterial()
		{
			// A two-field row with the label at index 0 and the combo box at 1; there is no unit
			// field.
			InputElement el = new InputElement( UIElement.TubeMaterial, InputElementType.LabelComboBox, true,
				new InputLabel( Calculation.Options.Lang, "labTubeMat", localize: true, enabled: true ),
				new InputComboBox( Calculation.Options.Lang, InputData.TubeMaterial )
			);
			el.ChangeEvent += ChangeEvent_TubeMaterial;
			InputElements.Add( el );
			Update_TubeMaterial( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		/// <summary>
		/// Update for "Tube Material"
		/// </summary>
		protected void Update_TubeMaterial( UIChainMode chain, UIResetMode reset, InputElement el = null )
		{
			if( CanFindElement( ref el, UIElement.TubeMaterial ) )
			{
				el.IsVisible = InputData.Flags_PreselCapa;
				// The combo box's items are rebuilt from the calculation on every refresh, not
				// only when the row is created.
				InputComboBox cb = (InputComboBox)el.Fields[1];
				GetGenericListResult<enTubeMaterial> result = Calculation.GetTubeMaterialList( reset == UIResetMode.Reset );
				List<ComboBoxElement> li = new List<ComboBoxElement>();
				// On ErrorCode 0, each list entry becomes one ComboBoxElement in the same order,
				// so a combo index maps straight onto result.Data. On an error the item list stays
				// empty and the error text is logged with the module id.
				if( result.ErrorCode == 0 )
				{
					foreach( var data in result.Data )
					{
						li.Add( new ComboBoxElement( Calculation.Options, data.text, false, data.value ) );
					}
				}
				else
				{
					GlobalOptions.WriteLog( "Update_TubeMaterial", "Error in GetTubeMaterialList()", result.ErrorText, Calculation.Input.ModulID.ToString() );
				}
				// The combo receives the new items with the calculation's NewItemIndex as its
				// selection. cb.SelectedIndex then indexes result.Data to write the chosen value
				// into both the combo and InputData.TubeMaterial. Example: with three materials
				// and SelectedIndex 2, Data[2].value is stored. With an empty Data nothing is
				// written back.
				cb.UpdateComboBox( li.ToArray(), result.NewItemIndex );
				// Update the value in input data:
				if( result.Data.Count > 0 )
					cb.Value = InputData.TubeMaterial = result.Data[cb.SelectedIndex].value;
				if( chain == UIChainMode.Chained )
					ChainUpdate_TubeMaterial( chain, reset );
			}
		}

		protected virtual void ChainUpdate_TubeMaterial( UIChainMode chain, UIResetMode reset )
		{
		}

		/// <summary>
		/// A changed selection is stored and passed to ChainUpdate_TubeMaterial; re-selecting the
		/// current material does nothing.
		/// </summary>
		private void ChangeEvent_TubeMaterial( object sender, InputChangeEventArgs e )
		{
			if( e.fieldIndex == 1 )
			{
				// The cast expects e.value to be a boxed enTubeMaterial.
				enTubeMaterial kx = (enTubeMaterial)e.value;
				if( InputData.TubeMaterial != kx )
				{
					BeginDataUpdate( false, false );
					try
					{
						InputData.TubeMaterial = kx;
						// Ordinary chain updates, because Tube Material has no chain effect onto other UIElements:
						ChainUpdate_TubeMaterial( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}
		}


		/// <summary>
		/// Input "FDP" - only for OP, not for Cond 
		/// </summary>
		protected void AddInput_FastDeliveryProduct()
		{
			// A single-field row: the check button sits at index 0, so this row's update and
			// handler use field 0 instead of 1.
			InputElement el = new InputElement( UIElement.FastDeliveryProduct, InputElementType.CheckBoxNone, true,
				new InputCheckButton( Calculation.Options.Lang, "lab_shortleadtimeonly", true, InputData.FlagFDP, enabled: true ) );
			el.ChangeEvent += ChangeEvent_FastDeliveryProduct;
			// Attaches an info button like the one on the pressure drop row, with
			// FastDeliveryProduct as its ButtonAction.
			el.ActionButton1 = new InputButton( Calculation.Options.Lang, "Show Info", localize: false )
			{
				ButtonType = UILogicButtonType.InfoButton,
				ButtonAction = UILogicButtonAction.FastDeliveryProduct
			};
			InputElements.Add( el );
			Update_FastDeliveryProduct( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		/// <summary>
		/// Update for "FDP" - only for OP, not for Cond
		/// </summary>
		protected void Update_FastDeliveryProduct( UIChainMode chain, UIResetMode reset, InputElement el = null )
		{
			// A hidden row forces FlagFDP to false, and only a visible row has the flag set to
			// true by a reset. The checkbox is then refreshed from InputData and always left
			// enabled.
			if( CanFindElement( ref el, UIElement.FastDeliveryProduct ) )
			{
				// Example: with Flags_PreselCapa true and a Reset refresh, the box appears
				// checked. When the flag is false the row is hidden and FlagFDP becomes false
				// whatever the reset mode.
				el.IsVisible = InputData.Flags_PreselCapa;
				if( !el.IsVisible )
					InputData.FlagFDP = false;
				else if( reset == UIResetMode.Reset )
					InputData.FlagFDP = true;

				el.SetField( 0, InputData.FlagFDP );
				el.EnableFields( true );

				if( chain == UIChainMode.Chained )
					ChainUpdate_FastDeliveryProduct( chain, reset );
			}
		}

		protected virtual void ChainUpdate_FastDeliveryProduct( UIChainMode chain, UIResetMode reset )
		{
		}

		private void ChangeEvent_FastDeliveryProduct( object sender, InputChangeEventArgs e )
		{
			// Field 0 is the checkbox itself, the row's only field.
			if( e.fieldIndex == 0 )
			{
				bool kx = (bool)e.value;
				if( InputData.FlagFDP != kx )
				{
					BeginDataUpdate( false, false );
					try
					{
						InputData.FlagFDP = kx;
						// Turning fast delivery on sets the shell size, tube length, bundle type,
						// baffle and distributor selections to "ALL"; turning it off leaves them
						// as they are. With ShellSize and TubeLength at "ALL", the next refreshes
						// of the max shell size and max tube length checkboxes show both disabled
						// and unchecked.
						if( InputData.FlagFDP == true )
						{
							InputData.ShellSize = "ALL";
							InputData.TubeLength = "ALL";
							InputData.BundleType = "ALL";
							InputData.NumberOfBaffle = "ALL";
							InputData.Distributor = "ALL";
						}
						// The chain step here is ChainUpdate_TubeMaterial, so an override of that
						// hook is what reacts to the fast delivery switch.
						ChainUpdate_TubeMaterial( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}

		}


		/// <summary>
		/// Input "Number of circuits"
		/// </summary>
		protected void AddInput_NumberOfCircuits()
		{
			// Same two-field combo layout as the tube material row, holding an enNumberOfCircuits
			// value.
			InputElement el = new InputElement( UIElement.NumberOfCircuits, InputElementType.LabelComboBox, true,
				new InputLabel( Calculation.Options.Lang, "labNCircR", localize: true, enabled: true ),
				new InputComboBox( Calculation.Options.Lang, InputData.NumberOfCircuits )
			);
			el.ChangeEvent += ChangeEvent_NumberOfCircuits;
			InputElements.Add( el );
			Update_NumberOfCircuits( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		/// <summary>
		/// Update for "Number of circuits"
		/// </summary>
		protected void Update_NumberOfCircuits( UIChainMode chain, UIResetMode reset, InputElement el = null )
		{
			if( CanFindElement( ref el, UIElement.NumberOfCircuits ) )
			{
				el.IsVisible = InputData.Flags_PreselCapa;
				InputComboBox cb = (InputComboBox)el.Fields[1];
				// The item list comes from GetNumberOfCircuitsList. Filling, logging on error and
				// writing the selection back to InputData.NumberOfCircuits follow the tube
				// material row step for step.
				GetGenericListResult<enNumberOfCircuits> listResult = Calculation.GetNumberOfCircuitsList( reset == UIResetMode.Reset );
				List<ComboBoxElement> li = new List<ComboBoxElement>();
				if( listResult.ErrorCode == 0 )
				{
					foreach( var data in listResult.Data )
					{
						li.Add( new ComboBoxElement( Calculation.Options, data.text, false, data.value ) );
					}
				}
				else
					GlobalOptions.WriteLog( "Update_NumberOfCircuits", "Error in GetTubeMaterialList()", listResult.ErrorText, Calculation.Input.ModulID.ToString() );

				// NewItemIndex chooses the selection, and the value at cb.SelectedIndex is stored
				// when the list is not empty.
				cb.UpdateComboBox( li.ToArray(), listResult.NewItemIndex );
				// Update the value in input data:
				if( listResult.Data.Count > 0 )
					cb.Value = InputData.NumberOfCircuits = listResult.Data[cb.SelectedIndex].value;
				if( chain == UIChainMode.Chained )
					ChainUpdate_NumberOfCircuits( chain, reset );
			}
		}

		protected virtual void ChainUpdate_NumberOfCircuits( UIChainMode chain, UIResetMode reset )
		{
		}

		/// <summary>
		/// Stores a changed number of circuits and calls its chain hook inside the data update.
		/// </summary>
		private void ChangeEvent_NumberOfCircuits( object sender, InputChangeEventArgs e )
		{
			if( e.fieldIndex == 1 )
			{
				// The cast expects e.value to be a boxed enNumberOfCircuits.
				enNumberOfCircuits kx = (enNumberOfCircuits)e.value;
				if( InputData.NumberOfCircuits != kx )
				{
					BeginDataUpdate( false, false );
					try
					{
						InputData.NumberOfCircuits = kx;
						// Ordinary chain updates, because NoC has no chain effect onto other UIElements:
						ChainUpdate_NumberOfCircuits( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}
		}


		/// <summary>
		/// Input "Number of active circuits"
		/// </summary>
		protected void AddInput_NumberOfActiveCircuits()
		{
			// The active-circuits row shares the enNumberOfCircuits type with the total circuits
			// row but keeps its own element id and InputData field.
			InputElement el = new InputElement( UIElement.NumberOfActiveCircuits, InputElementType.LabelComboBox, true,
				new InputLabel( Calculation.Options.Lang, "labNCircROn", localize: true, enabled: true ),
				new InputComboBox( Calculation.Options.Lang, InputData.NumberOfActiveCircuits ) );
			el.ChangeEvent += ChangeEvent_NumberOfActiveCircuits;
			InputElements.Add( el );
			Update_NumberOfActiveCircuits( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		/// <summary>
		/// Update for "Number of active circuits"
		/// </summary>
		protected void Update_NumberOfActiveCircuits( UIChainMode chain, UIResetMode reset, InputElement el = null )
		{
			if( CanFindElement( ref el, UIElement.NumberOfActiveCircuits ) )
			{
				el.IsVisible = InputData.Flags_PreselCapa;
				InputComboBox cb = (InputComboBox)el.Fields[1];
				// The list comes from its own getter, GetNumberOfActiveCircuitsList, and the
				// selection is written to InputData.NumberOfActiveCircuits, separate from the
				// total circuit count.
				GetGenericListResult<enNumberOfCircuits> listResult = Calculation.GetNumberOfActiveCircuitsList( reset == UIResetMode.Reset );
				List<ComboBoxElement> li = new List<ComboBoxElement>();
				if( listResult.ErrorCode == 0 )
				{
					foreach( var data in listResult.Data )
					{
						li.Add( new ComboBoxElement( Calculation.Options, data.text, false, data.value ) );
					}
				}
				else
					GlobalOptions.WriteLog( "Update_NumberOfActiveCircuits", "Error in GetTubeMaterialList()", listResult.ErrorText, Calculation.Input.ModulID.ToString() );

				cb.UpdateComboBox( li.ToArray(), listResult.NewItemIndex );
				// Update the value in input data:
				if(listResult.Data.Count > 0)
					cb.Value = InputData.NumberOfActiveCircuits = listResult.Data[cb.SelectedIndex].value;
				if( chain == UIChainMode.Chained )
					ChainUpdate_NumberOfActiveCircuits( chain, reset );
			}
		}

		protected virtual void ChainUpdate_NumberOfActiveCircuits( UIChainMode chain, UIResetMode reset )
		{
		}

		/// <summary>
		/// Same guarded flow as the circuits handler, acting only on a changed active-circuit
		/// count.
		/// </summary>
		private void ChangeEvent_NumberOfActiveCircuits( object sender, InputChangeEventArgs e )
		{
			if( e.fieldIndex == 1 )
			{
				enNumberOfCircuits kx = (enNumberOfCircuits)e.value;
				if( InputData.NumberOfActiveCircuits != kx )
				{
					BeginDataUpdate( false, false );
					try
					{
						InputData.NumberOfActiveCircuits = kx;
						// Ordinary chain updates, because NoC has no chain effect onto other UIElements:
						ChainUpdate_NumberOfActiveCircuits( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}
		}


		/// <summary>
		/// Input "Shell size"
		/// </summary>
		protected void AddInput_ShellSize()
		{
			// Shell sizes are held as strings, so the combo and InputData.ShellSize carry text
			// values.
			InputElement el = new InputElement( UIElement.ShellSize, InputElementType.LabelComboBox, true,
				new InputLabel( Calculation.Options.Lang, "labShell", localize: true, enabled: true ),
				new InputComboBox( Calculation.Options.Lang, InputData.ShellSize ) );
			el.ChangeEvent += ChangeEvent_ShellSize;
			InputElements.Add( el );
			Update_ShellSize( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		/// <summary>
		/// Update for "Shell size"
		/// </summary>
		protected void Update_ShellSize( UIChainMode chain, UIResetMode reset, InputElement el = null )
		{
			if( CanFindElement( ref el, UIElement.ShellSize ) )
			{
				el.IsVisible = InputData.Flags_PreselCapa;
				InputComboBox cb = (InputComboBox)el.Fields[1];
				// "ALL" is one of these string values. The max shell size option compares against
				// it, and the fast delivery handler assigns it.
				GetGenericListResult<string> result = Calculation.GetShellSizeList( reset == UIResetMode.Reset );
				List<ComboBoxElement> li = new List<ComboBoxElement>();
				if( result.ErrorCode == 0 )
				{
					foreach( var data in result.Data )
					{
						li.Add( new ComboBoxElement( Calculation.Options, data.text, false, data.value ) );
					}
				}
				else
					GlobalOptions.WriteLog( "Update_ShellSize", "Error in GetShellSizeList()", result.ErrorText, Calculation.Input.ModulID.ToString() );

				// The selection is written back through cb.SelectedIndex as in the tube material
				// row, so InputData.ShellSize always matches the combo after a non-empty list.
				cb.UpdateComboBox( li.ToArray(), result.NewItemIndex );
				// Update the value in input data:
				if( result.Data.Count > 0 )
					cb.Value = InputData.ShellSize = result.Data[ cb.SelectedIndex ].value;
				if( chain == UIChainMode.Chained )
					ChainUpdate_ShellSize( chain, reset );
			}
		}

		protected virtual void ChainUpdate_ShellSize( UIChainMode chain, UIResetMode reset )
		{
		}

		private void ChangeEvent_ShellSize( object sender, InputChangeEventArgs e )
		{
			if( e.fieldIndex == 1 )
			{
				string kx = (string)e.value;
				if( InputData.ShellSize != kx )
				{
					BeginDataUpdate( false, false );
					try
					{
						InputData.ShellSize = kx;
						// After the new size is stored, CheckFastDeliveryProducts runs before the
						// chain hook, so the chain sees whatever that check leaves in InputData.
						CheckFastDeliveryProducts();

						// Ordinary chain updates, because ShellSize has no chain effect onto other UIElements:
						ChainUpdate_ShellSize( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}
		}


		/// <summary>
		/// Input "Max. shell size option"
		/// </summary>
		protected void AddInput_MaxShellSizeOption()
		{
			// A single checkbox at field 0 with an info button, laid out like the fast delivery
			// row.
			InputElement el = new InputElement( UIElement.MaxShellSizeOption, InputElementType.CheckBoxNone, true,
				new InputCheckButton( Calculation.Options.Lang, "chkMaxShell", true, InputData.MaxShellSizeOp, true ) );
			el.ChangeEvent += ChangeEvent_MaxShellSizeOption;
			el.ActionButton1 = new InputButton( Calculation.Options.Lang, "Show Info", localize: false )
			{
				ButtonType = UILogicButtonType.InfoButton,
				ButtonAction = UILogicButtonAction.MaxShellSizeOption
			};
			InputElements.Add( el );
			Update_MaxShellSizeOption( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		/// <summary>
		/// Update for "Max. shell size" 
		/// </summary>
		protected void Update_MaxShellSizeOption( UIChainMode chain, UIResetMode reset, InputElement el = null )
		{
			if( CanFindElement( ref el, UIElement.MaxShellSizeOption ) )
			{
				el.IsVisible = InputData.Flags_PreselCapa;
				// The checkbox is usable only for a specific shell size. With ShellSize "ALL" it
				// is disabled and shown unchecked, while InputData.MaxShellSizeOp keeps its stored
				// value. Picking a specific size on a later refresh shows that stored choice
				// again.
				bool enabled = InputData.ShellSize != "ALL";
				el.EnableFields( enabled );
				bool flag = enabled ? InputData.MaxShellSizeOp : false;
				el.SetField( 0, flag );

				if( chain == UIChainMode.Chained )
					ChainUpdate_MaxShellSizeOption( chain, reset );
			}
		}

		protected virtual void ChainUpdate_MaxShellSizeOption( UIChainMode chain, UIResetMode reset )
		{
		}

		/// <summary>
		/// Only the checkbox in field 0 is handled; a changed state is stored in
		/// InputData.MaxShellSizeOp and passed to the chain hook.
		/// </summary>
		private void ChangeEvent_MaxShellSizeOption( object sender, InputChangeEventArgs e )
		{
			if( e.fieldIndex == 0 )
			{
				bool kx = (bool)e.value;
				if( InputData.MaxShellSizeOp != kx )
				{
					BeginDataUpdate( false, false );
					try
					{
						InputData.MaxShellSizeOp = kx;
						// Ordinary chain updates, because MaxShellSizeOption has no chain effect onto other UIElements:
						ChainUpdate_MaxShellSizeOption( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}
		}


		/// <summary>
		/// Input "Tube length"
		/// </summary>
		protected void AddInput_TubeLength()
		{
			// Tube lengths are string values like shell sizes, so the combo and
			// InputData.TubeLength carry text.
			InputElement el = new InputElement( UIElement.TubeLength, InputElementType.LabelComboBox, true,
				new InputLabel( Calculation.Options.Lang, "labTubeLength", localize: true, enabled: true ),
				new InputComboBox( Calculation.Options.Lang, InputData.TubeLength ) );
			el.ChangeEvent += ChangeEvent_TubeLength;
			InputElements.Add( el );
			Update_TubeLength( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		/// <summary>
		/// Update for "TubeLength"
		/// </summary>
		protected void Update_TubeLength( UIChainMode chain, UIResetMode reset, InputElement el = null )
		{
			if( CanFindElement( ref el, UIElement.TubeLength ) )
			{
				el.IsVisible = InputData.Flags_PreselCapa;
				InputComboBox cb = (InputComboBox)el.Fields[1];
				// GetTubeLengthList feeds the combo. Error logging and write-back to
				// InputData.TubeLength follow the other combo rows.
				GetGenericListResult<string> result = Calculation.GetTubeLengthList( reset == UIResetMode.Reset );
				List<ComboBoxElement> li = new List<ComboBoxElement>();
				if( result.ErrorCode == 0 )
				{
					foreach( var data in result.Data )
					{
						li.Add( new ComboBoxElement( Calculation.Options, data.text, false, data.value ) );
					}
				}
				else
					GlobalOptions.WriteLog( "Update_TubeLength", "Error in GetTubeLength()", result.ErrorText, Calculation.Input.ModulID.ToString() );

				cb.UpdateComboBox( li.ToArray(), result.NewItemIndex );
				// Update the value in input data:
				if( result.Data.Count > 0 )
					cb.Value = InputData.TubeLength = result.Data[cb.SelectedIndex].value;
				if( chain == UIChainMode.Chained )
					ChainUpdate_TubeLength( chain, reset );
			}
		}

		protected virtual void ChainUpdate_TubeLength( UIChainMode chain, UIResetMode reset )
		{
		}

		/// <summary>
		/// A changed length is stored first and then checked against fast delivery before the chain
		/// hook runs, in the same order as the shell size handler.
		/// </summary>
		private void ChangeEvent_TubeLength( object sender, InputChangeEventArgs e )
		{
			if( e.fieldIndex == 1 )
			{
				string kx = (string)e.value;
				if( InputData.TubeLength != kx )
				{
					BeginDataUpdate( false, false );
					try
					{
						InputData.TubeLength = kx;
						CheckFastDeliveryProducts();
						// Ordinary chain updates, because TubeLength has no chain effect onto other UIElements:
						ChainUpdate_TubeLength( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}
		}


		/// <summary>
		/// Input "Max. tube length option"
		/// </summary>
		protected void AddInput_MaxTubeLengthOption()
		{
			// Checkbox row for the max tube length option; it is visible and enabled under the
			// same kind of rules as the max shell size option.
			InputElement el = new InputElement( UIElement.MaxTubeLengthOption, InputElementType.CheckBoxNone, true,
				new InputCheckButton( Calculation.Options.Lang, "chkTubeLength", true, InputData.MaxTubeLengthOp, true ) );
			el.ChangeEvent += ChangeEvent_MaxTubeLengthOption;
			el.ActionButton1 = new InputButton( Calculation.Options.Lang, "Show Info", localize: false )
			{
				ButtonType = UILogicButtonType.InfoButton,
				ButtonAction = UILogicButtonAction.MaxTubeLengthOption
			};
			InputElements.Add( el );
			Update_MaxTubeLengthOption( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		/// <summary>
		/// Update for "Max. tube length option"
		/// </summary>
		protected void Update_MaxTubeLengthOption( UIChainMode chain, UIResetMode reset, InputElement el = null )
		{
			if( CanFindElement( ref el, UIElement.MaxTubeLengthOption ) )
			{
				el.IsVisible = InputData.Flags_PreselCapa;
				// Enabled only when a specific tube length is selected. With TubeLength "ALL" the
				// box shows false, while InputData.MaxTubeLengthOp is left unchanged.
				bool enabled = InputData.TubeLength != "ALL";
				el.EnableFields( enabled );
				bool flag = enabled ? InputData.MaxTubeLengthOp : false;
				el.SetField( 0, flag );

				if( chain == UIChainMode.Chained )
					ChainUpdate_MaxTubeLengthOption( chain, reset );
			}
		}

		protected virtual void ChainUpdate_MaxTubeLengthOption( UIChainMode chain, UIResetMode reset )
		{
		}

		/// <summary>
		/// Stores a changed checkbox state in InputData.MaxTubeLengthOp and runs its chain hook
		/// inside a paired data update.
		/// </summary>
		private void ChangeEvent_MaxTubeLengthOption( object sender, InputChangeEventArgs e )
		{
			if( e.fieldIndex == 0 )
			{
				bool kx = (bool)e.value;
				if( InputData.MaxTubeLengthOp != kx )
				{
					BeginDataUpdate( false, false );
					try
					{
						InputData.MaxTubeLengthOp = kx;
						// Ordinary chain updates, because MaxTubeLengthOption has no chain effect onto other UIElements:
						ChainUpdate_MaxTubeLengthOption( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}
		}


		/// <summary>
		/// Input "Bundle Type"
		/// </summary>
		protected void AddInput_BundleType()
		{
			// Bundle types are string values in a label and combo row.
			InputElement el = new InputElement( UIElement.BundleType, InputElementType.LabelComboBox, true,
				new InputLabel( Calculation.Options.Lang, "labRowsTC", localize: true, enabled: true ),
				new InputComboBox( Calculation.Options.Lang, InputData.BundleType ) );
			el.ChangeEvent += ChangeEvent_BundleType;
			InputElements.Add( el );
			Update_BundleType( UIChainMode.Unchained, UIResetMode.Reset, el );
		}

		/// <summary>
		/// Update for "BundleType"
		/// </summary>
		protected void Update_BundleType( UIChainMode chain, UIResetMode reset, InputElement el = null )
		{
			if( CanFindElement( ref el, UIElement.BundleType ) )
			{
				el.IsVisible = InputData.Flags_PreselCapa;
				InputComboBox cb = (InputComboBox)el.Fields[1];
				// GetBundleTypeList supplies the entries, and the selected string is written back
				// to InputData.BundleType when the list is not empty.
				GetGenericListResult<string> result = Calculation.GetBundleTypeList( reset == UIResetMode.Reset );
				List<ComboBoxElement> li = new List<ComboBoxElement>();
				if( result.ErrorCode == 0 )
				{
					foreach( var data in result.Data )
					{
						li.Add( new ComboBoxElement( Calculation.Options, data.text, false, data.value ) );
					}
				}
				else
					GlobalOptions.WriteLog( "Update_BundleType", "Error in GetBundleType()", result.ErrorText, Calculation.Input.ModulID.ToString() );

				cb.UpdateComboBox( li.ToArray(), result.NewItemIndex );
				// Update the value in input data:
				if( result.Data.Count > 0 )
					cb.Value = InputData.BundleType = result.Data[cb.SelectedIndex].value;
				if( chain == UIChainMode.Chained )
					ChainUpdate_BundleType( chain, reset );
			}
		}

		protected virtual void ChainUpdate_BundleType( UIChainMode chain, UIResetMode reset )
		{
		}

		/// <summary>
		/// A changed bundle type is stored, CheckFastDeliveryProducts runs, and then the chain hook
		/// fires, in the same order as the shell size and tube length handlers.
		/// </summary>
		private void ChangeEvent_BundleType( object sender, InputChangeEventArgs e )
		{
			if( e.fieldIndex == 1 )
			{
				string kx = (string)e.value;
				if( InputData.BundleType != kx )
				{
					BeginDataUpdate( false, false );
					try
					{
						InputData.BundleType = kx;
						CheckFastDeliveryProducts();
						// Ordinary chain updates, because BundleType has no chain effect onto other UIElements:
						ChainUpdate_BundleType( UIChainMode.Chained, UIResetMode.Normal );
					}
					finally
					{
						EndDataUpdate();
					}
				}
			}
		}

		/// <summary>
		/// Input "NumberOfBaffle"
		/// </summary>
		protected void AddInput_NumberOfBaffle()
		{
			// The baffle count row uses the same string combo layout as the bundle type row. After
			// being added it is refreshed Unchained with Reset through Update_NumberOfBaffle.
			InputElement el = new InputElement( UIElement.NumberOfBaffle, InputElementType.LabelComboBox, true,
				new InputLabel( Calculation.Options.Lang, "labBaffN", localize: true, enabled: true ),
				new InputComboBox( Calculation.Options.Lang, InputData.NumberOfBaffle ) );
			el.ChangeEvent += ChangeEvent_NumberOfBaffle;
			InputElements.Add( el );
			Update_NumberOfBaffle( UIChainMode.Unchained, UIResetMode.Reset, el );
		}
	}
}
#endregion
