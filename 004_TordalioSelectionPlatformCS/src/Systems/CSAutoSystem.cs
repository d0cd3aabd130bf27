/*
 * Selects a working compressor arrangement for a CS product by trying up to three systems in
 * order. The basic system runs first and its result is kept if its DGT stays within the configured
 * maximum outlet temperature plus a 0.5 tolerance. Otherwise a liquid-injection system is tried,
 * and if that fails, an oil-cooler system, whose result is returned whether it succeeds or fails.
 * Each attempt builds a fresh system from the resolvers and fluid data held by this instance, so
 * nothing carries over between attempts. A failed basic run is returned at once, without trying
 * the cooled variants.
 */
using System.Threading.Tasks;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Tordalio.Selection.Platform.CS.Compressor;
using Domain.Models.BriroLixEntities;
using Domain.Results;

namespace Tordalio.Selection.Platform.CS.Systems
{
    public class CSAutoSystem : ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput>
    {
        private readonly ProductRefrigerant _productRefrigerant;
        private readonly CompressorResolver<CSCompressor, CompressorSystemInput> _compressorResolver;
        private readonly CompressorResolver<LiquidInjectionCompressor, CompressorSystemInput> _liCompressorResolver;
        private readonly CompressorResolver<OilCoolerCompressor, CompressorSystemInput> _oilCoolerCompressorResolver;
        private readonly CondenserResolver _condenserResolver;
        private readonly EvaporatorResolver _evaporatorResolver;
        private readonly ExpansionValveResolver _expansionValveResolver;
        private readonly PipeSplitterResolver _pipeSplitterResolver;
        /// <summary>
        /// Upper limit for the basic system's DGT; exceeding it by more than 0.5 switches Run to
        /// the cooled variants.
        /// </summary>
        private readonly double _maxOutletTemperature;
        private readonly IFluidData _fluidData;

        public CSAutoSystem(ProductRefrigerant productRefrigerant,
            CompressorResolver<CSCompressor, CompressorSystemInput> compressorResolver,
            CompressorResolver<LiquidInjectionCompressor, CompressorSystemInput> liCompressorResolver,
            CompressorResolver<OilCoolerCompressor, CompressorSystemInput> oilCoolerCompressorResolver,
            CondenserResolver condenserResolver, EvaporatorResolver evaporatorResolver, 
            ExpansionValveResolver expansionValveResolver, PipeSplitterResolver pipeSplitterResolver,
            double maxOutletTemperature, IFluidData fluidData)
        {
            _productRefrigerant = productRefrigerant;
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

        public ProductRefrigerant ProductRefrigerant { get => _productRefrigerant; }

        /// <summary>
        /// Retrieves the compressor based on the system conditions
        /// </summary>
        /// <param name="systemConditions">The system conditions</param>
        /// <returns>The compressor</returns>
        public ICompressor<CompressorSystemInput, CompressorSystemOutput> GetCompressor(ISystemConditions systemConditions)
        {
            // The outlet point is fixed only by the high-side pressure. The compressor resolver
            // receives it together with the inlet point and a null final argument.
            RefrigerantPoint highPressureRefrigerantPoint = new RefrigerantPoint(new VaporFluidFunctions(_fluidData));
            highPressureRefrigerantPoint.SetPressureBoundaryCondition(systemConditions.HighPressure);
            return _compressorResolver.Invoke(_productRefrigerant, _fluidData, systemConditions.CompressorInlet,
                highPressureRefrigerantPoint, null);
        }

        /// <summary>
        /// Runs the CSAutoSystem
        /// </summary>
        /// <param name="input">The system input</param>
        /// <returns>The system output</returns>
        public async Task<Result<CompressorSystemOutput>> Run(CompressorSystemInput input)
        {
            Result<CompressorSystemOutput> basicSystemOutput = await GetBasicSystemOutput(input);
            // The error converts back into a failed result, so a basic-system failure ends the
            // search here.
            if(basicSystemOutput.IsFailure)
                return basicSystemOutput.Error;
            Abstractions.CompressorSystem.CompressorSystemOutput baseSystemOutput = basicSystemOutput.Value;
            
            // Example: with a limit of 120, a DGT of 120.4 is accepted, while 120.6 moves on to
            // liquid injection.
            if (baseSystemOutput.DGT <= _maxOutletTemperature + 0.5)
                return basicSystemOutput;

            Result<CompressorSystemOutput> liquidInjectionSystemOutput = await GetLiquidInjectionSystemOutput (input);
            // A failed liquid-injection run is not returned, and its error is dropped in favour of
            // the oil-cooler attempt.
            if (liquidInjectionSystemOutput.IsSuccess)
                return liquidInjectionSystemOutput;

            return await GetOilCoolerSystemOutput(input);
        }

        private async Task<Result<CompressorSystemOutput>> GetLiquidInjectionSystemOutput (CompressorSystemInput input) {
            // Unlike the basic and oil-cooler systems, the liquid-injection system also takes the
            // pipe splitter resolver and uses its own compressor resolver.
            LIBaseSystem system = new LIBaseSystem(
                ProductRefrigerant,
                _liCompressorResolver,
                _condenserResolver,
                _evaporatorResolver,
                _expansionValveResolver,
                _pipeSplitterResolver,
                _fluidData
            );
            return await system.Run(input);
        }

        private async Task<Result<CompressorSystemOutput>> GetBasicSystemOutput(CompressorSystemInput input)
        {
            // Runs the plain CSCompressor arrangement; its DGT decides whether Run needs a cooled
            // variant.
            var system = new Platform.Systems.BasicSystem<CSCompressor, CompressorSystemInput>(ProductRefrigerant, _compressorResolver,
                _condenserResolver, _evaporatorResolver, _expansionValveResolver, _fluidData);
            return await system.Run(input);
        }

        private async Task<Result<CompressorSystemOutput>> GetOilCoolerSystemOutput(CompressorSystemInput input)
        {
            // Uses the same components as the basic system, with only the compressor resolver
            // swapped for the oil-cooler one.
            var system = new Platform.Systems.BasicSystem<OilCoolerCompressor, CompressorSystemInput>(ProductRefrigerant, _oilCoolerCompressorResolver,
                _condenserResolver, _evaporatorResolver, _expansionValveResolver, _fluidData);
            return await system.Run(input);
        }
    }
}
