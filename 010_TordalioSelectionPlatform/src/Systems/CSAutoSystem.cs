/*
 * Chooses among three compressor variants for one product and operating point. It first runs a
 * plain CS compressor loop and keeps that result if its DGT stays within the configured maximum.
 * Otherwise it tries a liquid injection loop and, if that fails, a loop with an oil cooler
 * compressor. Each variant is built fresh for every call from the same resolvers and fluid data,
 * so nothing carries over between attempts.
 */
using Tordalio.FluidData;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.SystemComponents;
using Tordalio.Selection.Platform.SystemComponents.Compressor;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Systems;

public class CSAutoSystem : ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput>
{
    private Product _product;
    private CompressorResolver<CSCompressor> _compressorResolver;
    private CompressorResolver<LiquidInjectionCompressor> _liCompressorResolver;
    private CompressorResolver<OilCoolerCompressor> _oilCoolerCompressorResolver;
    private CondenserResolver _condenserResolver;
    private EvaporatorResolver _evaporatorResolver;
    private ExpansionValveResolver _expansionValveResolver;
    private PipeSplitterResolver _pipeSplitterResolver;
    private double _maxOutletTemperature;
    private readonly IFluidData _fluidData;

    public CSAutoSystem(Product product, CompressorResolver<CSCompressor> compressorResolver,
        CompressorResolver<LiquidInjectionCompressor> liCompressorResolver,
        CompressorResolver<OilCoolerCompressor> oilCoolerCompressorResolver,
        CondenserResolver condenserResolver, EvaporatorResolver evaporatorResolver,
        ExpansionValveResolver expansionValveResolver, PipeSplitterResolver pipeSplitterResolver,
        double maxOutletTemperature, IFluidData fluidData)
    {
        _product = product;
        _compressorResolver = compressorResolver;
        _liCompressorResolver = liCompressorResolver;
        _oilCoolerCompressorResolver = oilCoolerCompressorResolver;
        _condenserResolver = condenserResolver;
        _evaporatorResolver = evaporatorResolver;
        _expansionValveResolver = expansionValveResolver;
        _pipeSplitterResolver = pipeSplitterResolver;
        _maxOutletTemperature = maxOutletTemperature;
        _fluidData = fluidData;
    }

    public Product Product => _product;

    /// <summary>
    /// Always resolves the CS compressor, whichever variant Run ends up using, with the same
    /// high-pressure vapor point set-up as the basic loop.
    /// </summary>
    public ICompressor<CompressorSystemInput, CompressorSystemOutput> GetCompressor(SystemConditions systemConditions)
    {
        var compressorInlet = new RefrigerantPoint(new VaporFluidFunctions(_fluidData));
        compressorInlet.SetPressureBoundaryCondition(systemConditions.HighPressure);
        var compressor = _compressorResolver(
            _product,
            _fluidData,
            systemConditions.CompressorInlet,
            compressorInlet);

        return compressor;
    }


    /// <summary>
    /// With a maximum of 120, a DGT of 120.4 keeps the basic result and 120.6 moves on to liquid
    /// injection; a failed basic run is returned at once without trying the others.
    /// </summary>
    public async Task<Result<CompressorSystemOutput>> Run(CompressorSystemInput input)
    {
        var basicSystemOutput = await GetBasicSystemOutput(input);

        if (basicSystemOutput.IsFailure) return basicSystemOutput.Error;

        if (basicSystemOutput.Value.DGT <= _maxOutletTemperature + 0.5) // add tolerance 0.5C
            return basicSystemOutput;

        // A failed liquid injection result is dropped, and the oil cooler result is returned as it
        // is, success or failure.
        var liSystemOutput = await GetLiquidInjectionSystemOutput(input);
        if (liSystemOutput.IsSuccess)
            return liSystemOutput;

        var oilCoolerSystemOutput = await GetOilCoolerSystemOutput(input);

        return oilCoolerSystemOutput;
    }

    /// <summary>
    /// Only this variant uses the pipe splitter resolver and the liquid injection compressor
    /// resolver.
    /// </summary>
    private async Task<Result<CompressorSystemOutput>> GetLiquidInjectionSystemOutput(CompressorSystemInput input)
    {
        var liquidInjectionSystem = new LIBaseSystem(
            Product,
            _liCompressorResolver,
            _condenserResolver,
            _evaporatorResolver,
            _expansionValveResolver,
            _pipeSplitterResolver,
            _fluidData);

        return await liquidInjectionSystem.Run(input);
    }

    private async Task<Result<CompressorSystemOutput>> GetBasicSystemOutput(CompressorSystemInput input)
    {
        var basicSystem = new BasicSystem<CSCompressor>(
            Product,
            _compressorResolver,
            _condenserResolver,
            _evaporatorResolver,
            _expansionValveResolver,
            _fluidData);

        return await basicSystem.Run(input);
    }

    private async Task<Result<CompressorSystemOutput>> GetOilCoolerSystemOutput(CompressorSystemInput input)
    {
        // The oil cooler variant reuses BasicSystem with only the compressor resolver swapped.
        var oilCoolerSystem = new BasicSystem<OilCoolerCompressor>(
            Product,
            _oilCoolerCompressorResolver,
            _condenserResolver,
            _evaporatorResolver,
            _expansionValveResolver,
            _fluidData);

        return await oilCoolerSystem.Run(input);
    }
}
