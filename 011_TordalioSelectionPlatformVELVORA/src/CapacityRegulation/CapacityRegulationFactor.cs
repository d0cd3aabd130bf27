/*
 * Returns a power multiplier for a product at a partial capacity regulation position.
 * GetCapacityRegulationFactor picks a private routine by cylinder count and by whether the series
 * is tandem. Each routine evaluates cubics in T0, converted from Kelvin to Celsius, using
 * coefficient rows chosen by their CapacityRegulation step. It then interpolates linearly between
 * those values, a fixed 0.5 at 50% in tandem layouts, and 1.0 at 100%. All members are static and
 * keep no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients;
using Domain.Records;
using Domain.Utils;

namespace Tordalio.Selection.Platform.VELVORA.CapacityRegulation
{
	/// <summary>
	/// Implements the capacity regulation factor logic for RHH products.
	/// </summary>
	public static class CapacityRegulationFactor
	{
		/// <summary>
		/// Positions are percentages, and only an exact 0.0 or 100.0 short-circuits to 1.0.
		/// Cylinder counts other than 2, 4, 6 and 8 throw ArgumentException, as do a non-tandem
		/// 2-cylinder product and a tandem 8-cylinder product.
		/// </summary>
		public static double GetCapacityRegulationFactor(
			double specificPowerConsumption,
			OperatingPoint operatingPoint,
			double capacityRegulationPosition,
			Product product,
			IEnumerable<PowerCRCoefficient>? coefficients)
		{
			// Null coefficients return 1 before the series or cylinder count is examined. A
			// non-null but empty sequence instead reaches Enumerable.First in the
			// coefficient-based branches and throws InvalidOperationException.
			if(coefficients == null)
			{
				return 1d;
			}

			var isTandem = product.Series == Series.TANDEM;

			if((capacityRegulationPosition == 100.0) || (capacityRegulationPosition == 0.0))
			{
				return 1.0;
			}

			switch (product.NumberOfCylinders)
			{
				// The 2-cylinder tandem case uses neither coefficients nor temperature.
				case 2:
					if(isTandem)
					{
						return GetCRFactor2CylinderTandem(capacityRegulationPosition);
					}
					throw new ArgumentException("Varistep only for tandem", "isTandem");
				case 4:
					if(isTandem)
					{
						return GetCRFactor4CylinderTandem(
							specificPowerConsumption,
							operatingPoint.T0,
							coefficients,
							capacityRegulationPosition);
					}
					return GetCRFactor4Cylinder(
							specificPowerConsumption,
							operatingPoint.T0,
							coefficients,
							capacityRegulationPosition);
				case 6:
					if(isTandem)
					{
						return GetCRFactor6CylinderTandem(
							specificPowerConsumption,
							operatingPoint.T0,
							coefficients,
							capacityRegulationPosition);
					}
					return GetCRFactor6Cylinder(specificPowerConsumption,
							operatingPoint.T0,
							coefficients,
							capacityRegulationPosition);
				case 8:
					if(!isTandem)
					{
						return GetCRFactor8Cylinder(
							operatingPoint.T0,
							coefficients,
							capacityRegulationPosition);
					}
					throw new ArgumentException("Varistep only for single compressor", "isTandem");
				default:
					throw new ArgumentException("isTandem");
			}
		}

		/// <summary>
		/// The caller has already handled 0 and 100, so 50 gives 0.5 and any other position, such
		/// as 25, gives 0.0.
		/// </summary>
		private static double GetCRFactor2CylinderTandem(double capacityRegulationPosition)
		{
			if (capacityRegulationPosition == 50)
			{
				return 0.5;
			}
			return 0.0;
		}

		/// <summary>
		/// Anchors are 0.03/num at 0, p25 at 25, 0.5 at 50, p75 at 75 and 1.0 at 100. Here pN is C1
		/// + t*(C2 + t*(C3 + t*C4)), in Horner form, for the row whose CapacityRegulation is N.
		/// Every segment is 25 wide, so neighbouring segments meet: position 50 in the second
		/// segment gives 25*(0.5 - p25)/25 + p25 = 0.5.
		/// </summary>
		private static double GetCRFactor4CylinderTandem(double specificPowerConsumption, double t0, IEnumerable<PowerCRCoefficient> coefficients, double capacityRegulationPosition)
		{
			// A specific power consumption of 3600000 gives num = 1 and a starting value of 0.03
			// at position 0. A zero input makes 0.03/num infinite.
			double num = specificPowerConsumption * 0.001 / 3600.0;
			double num2 = UnitConverter.KelvinToCelsius(t0);
			PowerCRCoefficient powerCRCoefficient;
			if (capacityRegulationPosition <= 25.0)
			{
				// Enumerable.First throws InvalidOperationException if no row for step 25 exists.
				powerCRCoefficient = coefficients.First((c) => c.CapacityRegulation == 25);
				// Position 25 gives 25*(p25 - 0.03/num)/25 + 0.03/num = p25, matching the next
				// segment's start.
				return capacityRegulationPosition * (powerCRCoefficient.C1 + num2 * (powerCRCoefficient.C2 + num2 * (powerCRCoefficient.C3 + num2 * powerCRCoefficient.C4)) - 0.03 / num) / 25.0 + 0.03 / num;
			}
			if (capacityRegulationPosition <= 50.0)
			{
				powerCRCoefficient = coefficients.First((c) => c.CapacityRegulation == 25);
				return (capacityRegulationPosition - 25.0) * (0.5 - (powerCRCoefficient.C1 + num2 * (powerCRCoefficient.C2 + num2 * (powerCRCoefficient.C3 + num2 * powerCRCoefficient.C4)))) / 25.0 + powerCRCoefficient.C1 + num2 * (powerCRCoefficient.C2 + num2 * (powerCRCoefficient.C3 + num2 * powerCRCoefficient.C4));
			}
			if (capacityRegulationPosition <= 75.0)
			{
				powerCRCoefficient = coefficients.First((c) => c.CapacityRegulation == 75);
				// Position 50 yields exactly 0.5 and position 75 yields p75.
				return (capacityRegulationPosition - 50.0) * (powerCRCoefficient.C1 + num2 * (powerCRCoefficient.C2 + num2 * (powerCRCoefficient.C3 + num2 * powerCRCoefficient.C4)) - 0.5) / 25.0 + 0.5;
			}
			PowerCRCoefficient powerCRCoefficient3 = coefficients.First((c) => c.CapacityRegulation == 75);
			// Position 100 would give 1.0, though the caller returns 1.0 for it first.
			return (capacityRegulationPosition - 75.0) * (1.0 - (powerCRCoefficient3.C1 + num2 * (powerCRCoefficient3.C2 + num2 * (powerCRCoefficient3.C3 + num2 * powerCRCoefficient3.C4)))) / 25.0 + powerCRCoefficient3.C1 + num2 * (powerCRCoefficient3.C2 + num2 * (powerCRCoefficient3.C3 + num2 * powerCRCoefficient3.C4));
		}

		/// <summary>
		/// Two segments: from 0.03/num at 0 to p50 at 50, then from p50 to 1.0 at 100. The step-50
		/// row is fetched before branching, so it must exist for every position.
		/// </summary>
		private static double GetCRFactor4Cylinder(double specificPowerConsumption, double t0, IEnumerable<PowerCRCoefficient> coefficients, double capacityRegulationPosition)
		{
			double num = specificPowerConsumption * 0.001 / 3600.0;
			double num2 = UnitConverter.KelvinToCelsius(t0);
			PowerCRCoefficient powerCRCoefficient = coefficients.First((c) => c.CapacityRegulation == 50);
			if (capacityRegulationPosition < 50.0)
			{
				// 0.0006 equals 0.03/50, so this is the straight line from 0.03/num to p50. At 50
				// it gives 50*(p50/50 - 0.03/num/50) + 0.03/num = p50.
				return capacityRegulationPosition * ((powerCRCoefficient.C1 + num2 * (powerCRCoefficient.C2 + num2 * (powerCRCoefficient.C3 + num2 * powerCRCoefficient.C4))) / 50.0 - 0.0006 / num) + 0.03 / num;
			}
			return (capacityRegulationPosition - 50.0) * (1.0 - (powerCRCoefficient.C1 + num2 * (powerCRCoefficient.C2 + num2 * (powerCRCoefficient.C3 + num2 * powerCRCoefficient.C4)))) / 50.0 + powerCRCoefficient.C1 + num2 * (powerCRCoefficient.C2 + num2 * (powerCRCoefficient.C3 + num2 * powerCRCoefficient.C4));
		}

		/// <summary>
		/// Anchors are 0.03/num at 0, p17, p33, 0.5 at 50, p66, p83 and 1.0 at 100. Each divisor
		/// equals its segment width (17, 16, 17, 16, 17, 17), which keeps neighbouring segments
		/// equal at their shared anchor.
		/// </summary>
		private static double GetCRFactor6CylinderTandem(double specificPowerConsumption, double t0, IEnumerable<PowerCRCoefficient> coefficients, double capacityRegulationPosition)
		{
			double num = specificPowerConsumption * 0.001 / 3600.0;
			double num2 = UnitConverter.KelvinToCelsius(t0);
			PowerCRCoefficient powerCRCoefficient;
			PowerCRCoefficient powerCRCoefficient2;
			PowerCRCoefficient powerCRCoefficient3;
			if (capacityRegulationPosition <= 17.0)
			{
				powerCRCoefficient = coefficients.First((c) => c.CapacityRegulation == 17);
				return capacityRegulationPosition * (powerCRCoefficient.C1 + num2 * (powerCRCoefficient.C2 + num2 * (powerCRCoefficient.C3 + num2 * powerCRCoefficient.C4)) - 0.03 / num) / 17.0 + 0.03 / num;
			}
			if (capacityRegulationPosition <= 33.0)
			{
				powerCRCoefficient2 = coefficients.First((c) => c.CapacityRegulation == 33);
				powerCRCoefficient3 = coefficients.First((c) => c.CapacityRegulation == 17);
				// Position 33 gives 16*(p33 - p17)/16 + p17 = p33.
				return (capacityRegulationPosition - 17.0) * (powerCRCoefficient2.C1 + num2 * (powerCRCoefficient2.C2 + num2 * (powerCRCoefficient2.C3 + num2 * powerCRCoefficient2.C4)) - (powerCRCoefficient3.C1 + num2 * (powerCRCoefficient3.C2 + num2 * (powerCRCoefficient3.C3 + num2 * powerCRCoefficient3.C4)))) / 16.0 + powerCRCoefficient3.C1 + num2 * (powerCRCoefficient3.C2 + num2 * (powerCRCoefficient3.C3 + num2 * powerCRCoefficient3.C4));
			}
			if (capacityRegulationPosition <= 50.0)
			{
				powerCRCoefficient = coefficients.First((c) => c.CapacityRegulation == 33);
				return (capacityRegulationPosition - 33.0) * (0.5 - (powerCRCoefficient.C1 + num2 * (powerCRCoefficient.C2 + num2 * (powerCRCoefficient.C3 + num2 * powerCRCoefficient.C4)))) / 17.0 + powerCRCoefficient.C1 + num2 * (powerCRCoefficient.C2 + num2 * (powerCRCoefficient.C3 + num2 * powerCRCoefficient.C4));
			}
			if (capacityRegulationPosition <= 66.0)
			{
				powerCRCoefficient = coefficients.First((c) => c.CapacityRegulation == 66);
				return (capacityRegulationPosition - 50.0) * (powerCRCoefficient.C1 + num2 * (powerCRCoefficient.C2 + num2 * (powerCRCoefficient.C3 + num2 * powerCRCoefficient.C4)) - 0.5) / 16.0 + 0.5;
			}
			if (capacityRegulationPosition <= 83.0)
			{
				PowerCRCoefficient powerCRCoefficient4 = coefficients.First((c) => c.CapacityRegulation == 83);
				PowerCRCoefficient powerCRCoefficient5 = coefficients.First((c) => c.CapacityRegulation == 66);
				return (capacityRegulationPosition - 66.0) * (powerCRCoefficient4.C1 + num2 * (powerCRCoefficient4.C2 + num2 * (powerCRCoefficient4.C3 + num2 * powerCRCoefficient4.C4)) - (powerCRCoefficient5.C1 + num2 * (powerCRCoefficient5.C2 + num2 * (powerCRCoefficient5.C3 + num2 * powerCRCoefficient5.C4)))) / 17.0 + powerCRCoefficient5.C1 + num2 * (powerCRCoefficient5.C2 + num2 * (powerCRCoefficient5.C3 + num2 * powerCRCoefficient5.C4));
			}
			PowerCRCoefficient powerCRCoefficient6 = coefficients.First((c) => c.CapacityRegulation == 83);
			return (capacityRegulationPosition - 83.0) * (1.0 - (powerCRCoefficient6.C1 + num2 * (powerCRCoefficient6.C2 + num2 * (powerCRCoefficient6.C3 + num2 * powerCRCoefficient6.C4)))) / 17.0 + powerCRCoefficient6.C1 + num2 * (powerCRCoefficient6.C2 + num2 * (powerCRCoefficient6.C3 + num2 * powerCRCoefficient6.C4));
		}

		/// <summary>
		/// Three segments with no fixed 0.5 midpoint: 0.03/num at 0, p33 at 33, p66 at 66 and 1.0
		/// at 100, with widths 33, 33 and 34. The first test is strict, so 33 takes the second
		/// segment, which still yields p33.
		/// </summary>
		private static double GetCRFactor6Cylinder(double specificPowerConsumption, double t0, IEnumerable<PowerCRCoefficient> coefficients, double capacityRegulationPosition)
		{
			double num = specificPowerConsumption * 0.001 / 3600.0;
			double num2 = UnitConverter.KelvinToCelsius(t0);
			PowerCRCoefficient powerCRCoefficient;
			PowerCRCoefficient powerCRCoefficient2;
			PowerCRCoefficient powerCRCoefficient3;
			if (capacityRegulationPosition < 33.0)
			{
				powerCRCoefficient = coefficients.First((c) => c.CapacityRegulation == 33);
				return capacityRegulationPosition * (powerCRCoefficient.C1 + num2 * (powerCRCoefficient.C2 + num2 * (powerCRCoefficient.C3 + num2 * powerCRCoefficient.C4)) - 0.03 / num) / 33.0 + 0.03 / num;
			}
			if (capacityRegulationPosition <= 66.0)
			{
				powerCRCoefficient2 = coefficients.First((c) => c.CapacityRegulation == 66);
				powerCRCoefficient3 = coefficients.First((c) => c.CapacityRegulation == 33);
				return (capacityRegulationPosition - 33.0) * (powerCRCoefficient2.C1 + num2 * (powerCRCoefficient2.C2 + num2 * (powerCRCoefficient2.C3 + num2 * powerCRCoefficient2.C4)) - (powerCRCoefficient3.C1 + num2 * (powerCRCoefficient3.C2 + num2 * (powerCRCoefficient3.C3 + num2 * powerCRCoefficient3.C4)))) / 33.0 + powerCRCoefficient3.C1 + num2 * (powerCRCoefficient3.C2 + num2 * (powerCRCoefficient3.C3 + num2 * powerCRCoefficient3.C4));
			}
			PowerCRCoefficient powerCRCoefficient4 = coefficients.First((c) => c.CapacityRegulation == 66);
			return (capacityRegulationPosition - 66.0) * (1.0 - (powerCRCoefficient4.C1 + num2 * (powerCRCoefficient4.C2 + num2 * (powerCRCoefficient4.C3 + num2 * powerCRCoefficient4.C4)))) / 34.0 + powerCRCoefficient4.C1 + num2 * (powerCRCoefficient4.C2 + num2 * (powerCRCoefficient4.C3 + num2 * powerCRCoefficient4.C4));
		}

		/// <summary>
		/// Takes no specific power consumption and has no anchor at 0. Anchors are p50 at 50, p75
		/// at 75 and 1.0 at 100, and positions below 50 continue the line through p50 and p75. For
		/// example, position 60 gives 10*(p75 - p50)/25 + p50, two fifths of the way from p50 to
		/// p75.
		/// </summary>
		private static double GetCRFactor8Cylinder(double t0, IEnumerable<PowerCRCoefficient> coefficients, double capacityRegulationPosition)
		{
			double num = UnitConverter.KelvinToCelsius(t0);
			PowerCRCoefficient powerCRCoefficient;
			PowerCRCoefficient powerCRCoefficient2;
			if (capacityRegulationPosition <= 75.0)
			{
				powerCRCoefficient = coefficients.First((c) => c.CapacityRegulation == 75);
				powerCRCoefficient2 = coefficients.First((c) => c.CapacityRegulation == 50);
				return (capacityRegulationPosition - 50.0) * (powerCRCoefficient.C1 + num * (powerCRCoefficient.C2 + num * (powerCRCoefficient.C3 + num * powerCRCoefficient.C4)) - (powerCRCoefficient2.C1 + num * (powerCRCoefficient2.C2 + num * (powerCRCoefficient2.C3 + num * powerCRCoefficient2.C4)))) / 25.0 + powerCRCoefficient2.C1 + num * (powerCRCoefficient2.C2 + num * (powerCRCoefficient2.C3 + num * powerCRCoefficient2.C4));
			}
			PowerCRCoefficient powerCRCoefficient3 = coefficients.First((c) => c.CapacityRegulation == 75);
			// The last segment runs from p75 at 75 up to 1.0 at 100.
			return (capacityRegulationPosition - 75.0) * (1.0 - (powerCRCoefficient3.C1 + num * (powerCRCoefficient3.C2 + num * (powerCRCoefficient3.C3 + num * powerCRCoefficient3.C4)))) / 25.0 + powerCRCoefficient3.C1 + num * (powerCRCoefficient3.C2 + num * (powerCRCoefficient3.C3 + num * powerCRCoefficient3.C4));
		}
	}
}
