/*
 * Computes one HELICOM compressor selection. Run derives speed and displacement from the input,
 * queries the performance API for one or two operating points and keeps the lower-power response.
 * It then derives motor current, cos phi and voltage, and writes discharge state and mass flow
 * into the shared Inlet and Outlet points. Results are kept in the instance's properties, which
 * WriteOutput copies after a successful Run. Failures from the API or from the current lookup are
 * returned as a failed Result.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.HELICOM.Client;
using Tordalio.Selection.Platform.HELICOM.Inputs;
using Tordalio.Selection.Platform.HELICOM.MockData;
using Tordalio.Selection.Platform.HELICOM.Services;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain;
using Domain.Models.BriroLixEntities;
using Domain.Results;
using Domain.Utils;

namespace Tordalio.Selection.Platform.HELICOM.Compressor;

public class HelicomCompressor<TIn, TOut>(HelicomTuning tuning, IHelicomApiClient apiClient) : ICompressor<TIn, TOut>
    where TIn : HelicomCompressorSystemInput
    where TOut : CompressorSystemOutput
{
    /// <summary>
    /// Multiplied by HelicomSetup.VolumeDisplacement to get GeometricDisplacement; for example 805
    /// gives about 0.004626 and 910 about 0.005230.
    /// </summary>
    private const double GeometricDisplacementFactor = 5.747126436781609e-06;

    // 20 °C, assumed while no ambient temperature is available on the input.
    private const double DefaultAmbientTemperatureK = 293.15;

    public ProductRefrigerant ProductRefrigerant { get; init; }

    public double Frequency { get; set; }

    public double GeometricDisplacement { get; set; }

    public double PowerConsumption { get; set; }

    public double CurrentConsumption { get; set; }

    public double CosPhi { get; set; }

    public double MotorVoltage { get; set; }

    public string VoltageRangeText { get; set; }

    public IRefrigerantPoint Inlet { get; set; }

    public IRefrigerantPoint Outlet { get; set; }

    public HelicomCompressor(ProductRefrigerant productRefrigerant, HelicomTuning tuning, IHelicomApiClient apiClient,
        IRefrigerantPoint inlet, IRefrigerantPoint outlet)
        : this(tuning, apiClient)
    {
        ProductRefrigerant = productRefrigerant;
        Inlet = inlet;
        Outlet = outlet;
    }

    public async Task<Result> Run(TIn input)
    {
        var gridFrequencyHz = input.ElectricGrid.Frequency.HzToInt();

        double compressorSpeedRpm;

        // With the CR slider, speed comes from the inverter frequency halved, so 100 Hz gives 50 ×
        // 60 = 3000 rpm. Otherwise it is the grid frequency times 60, so 50 Hz also gives 3000
        // rpm.
        if (input.HelicomSetup.Slider == HelicomSlider.CRSlider)
        {
            var inverterFrequencyHz = (double)input.FrequencyInverter.Frequency;
            compressorSpeedRpm = inverterFrequencyHz / 2d * 60d;
            Frequency = inverterFrequencyHz;
        }
        else
        {
            compressorSpeedRpm = gridFrequencyHz * 60d;
            Frequency = gridFrequencyHz;
        }

        // This must be set before BuildOperatingPoint runs, because each request copies
        // GeometricDisplacement into V_s.
        GeometricDisplacement = GeometricDisplacementFactor * input.HelicomSetup.VolumeDisplacement;

        HelicomPerformanceResponse result;
        try
        {
            List<HelicomPerformanceRequest> operatingPoints =
            [
                BuildOperatingPoint(input, input.HelicomSetup.ViSetup, compressorSpeedRpm),
            ];

            // A second request is built only when ViAlternative has a value, so responses holds
            // one or two entries.
            if (input.HelicomSetup.ViAlternative is { } viAlternative)
            {
                operatingPoints.Add(BuildOperatingPoint(input, viAlternative, compressorSpeedRpm));
            }

            // Both requests run concurrently; if either throws, the await rethrows and the catch
            // below decides whether it becomes a failed Result.
            var responses = await Task.WhenAll(operatingPoints.Select(request => apiClient.GetPerformanceAsync(request)));

            // Of the two analysis points the lower power is taken. For CR the two Vi values
            // only bound the unknown CR part-load condition — the lower power is the more
            // plausible actual configuration.
            result = responses.MinBy(r => r.PowerConsumptionW)!;
        }
        catch (Exception ex) when (ex is HttpRequestException or InvalidOperationException)
        {
            return Result.Failure(ex);
        }

        PowerConsumption = result.PowerConsumptionW;

        // The lookup takes power in kW, so 12000 W is passed as 12. In the failure message a
        // non-positive speed is told apart from every other failure, and any other failure is
        // reported as missing motor coefficients.
        var currentResult = HelicomMotorCurrent.TryGetCurrent(
            UnitConverter.WattToKiloWatt(PowerConsumption),
            compressorSpeedRpm,
            input.HelicomSetup.MotorVersion,
            out var current);

        if (currentResult != HelicomMotorCurrent.CurrentLookupResult.Success)
        {
            return Result.Failure(new InvalidOperationException(
                currentResult == HelicomMotorCurrent.CurrentLookupResult.NonPositiveSpeed
                    ? $"Cannot compute HELICOM motor current: compressor speed {compressorSpeedRpm} rpm is not positive."
                    : $"No HELICOM motor coefficients for motor version {input.HelicomSetup.MotorVersion}."));
        }

        CurrentConsumption = current;

        CosPhi = HelicomMotorCurrent.GetCosPhi(
            PowerConsumption, CurrentConsumption, compressorSpeedRpm, input.ElectricGrid.Voltage);

        MotorVoltage = HelicomMotorCurrent.GetVoltageAppliedToMotor(compressorSpeedRpm, input.ElectricGrid.Voltage);

        VoltageRangeText = HelicomMotorCurrent.GetVoltageRangeText(input.ElectricGrid.Frequency);

        // Outlet state is rebuilt from the API's discharge temperature and pressure, which
        // WriteOutput reports as DGT. The same response mass flow is set on both points, so the
        // evaporator and condenser flows in the output are equal.
        Outlet.UpdateByTemperatureAndPressure(result.OutletTemperatureK, result.OutletPressurePa);

        Inlet.MassFlow = result.MassFlowKgPerS;
        Outlet.MassFlow = result.MassFlowKgPerS;

        return Result.Success();
    }

    public void WriteOutput(TOut output)
    {
        output.CompressorName = ProductRefrigerant.Product.ProductName;
        output.Frequency = Frequency;
        output.EvaporatorMassFlow = Inlet.MassFlow;
        output.CondenserMassFlow = Outlet.MassFlow;
        output.DGT = Outlet.Temperature;
        output.GeometricDisplacement = GeometricDisplacement;
        output.PowerConsumption = PowerConsumption;
        output.CurrentConsumption = CurrentConsumption;
        output.CosPhi = CosPhi;
        output.MotorVoltage = MotorVoltage;
        output.VoltageRangeText = VoltageRangeText;
    }

    /// <summary>
    /// Requests built here differ only in rvIn. The with expression copies the tuning record, so
    /// the injected tuning keeps its own V_s, Motor and rvIn.
    /// </summary>
    private HelicomPerformanceRequest BuildOperatingPoint(TIn input, double volumeRatio, double compressorSpeedRpm)
    {
        return new HelicomPerformanceRequest
        {
            OperatingPoint = new HelicomOperatingPoint
            {
                Fluid = HelicomRefrigerantMapper.ToCoolPropName(input.Refrigerant.Code),
                SuctionDewPointTemperatureC = UnitConverter.KelvinToCelsius(Inlet.TDew),
                SuctionSuperheatC = (double)Inlet.Superheating.Value,
                DischargeDewPointTemperatureC = UnitConverter.KelvinToCelsius(Outlet.TDew),
                CompressorSpeedRpm = compressorSpeedRpm,
                AmbientTemperatureK = DefaultAmbientTemperatureK
            },
            SemiEmpiricalParameters = tuning with
            {
                V_s = GeometricDisplacement,
                Motor = input.HelicomSetup.MotorVersion,
                rvIn = volumeRatio,
            }
        };
    }
}
