/*
 * Looks up a compressor by its name, with the oil suffix stripped, and reports its maximum power
 * consumption and whether its series is Tandem. An unknown name yields an output carrying only the
 * InvalidCompressorError code. The 50 Hz maximum is scaled by motor speed unless the product's
 * FIType is On, and the result is mapped to the output DTO.
 */
using Tordalio.Selection.Platform.VELVORA.Inputs;
using Tordalio.Selection.Platform.VELVORA.Outputs;
using Tordalio.Selection.Platform.Repositories;
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Utils;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.VELVORA.TechData;

public class VELVORATechData : IHHKTechData
{
    private readonly IProductsRepository _productsRepository;

    public VELVORATechData([FromKeyedServices] IProductsRepository productsRepository)
    {
        _productsRepository = productsRepository;
    }

    public async Task<VELVORATechDataOutputDto> GetVELVORATechData(VELVORATechDataInputDto velvora_TechData_Input)
    {
        VELVORATechDataInput velvoraTechDataInput = VELVORAInputsMapper.MapToVELVORATechDataInput(velvora_TechData_Input);


        string productName = ProductUtils.GetProductNameAndOilSuffix(velvoraTechDataInput.ProductName).ProductName;
        Product? product = await _productsRepository.GetProductByName(productName);

        if (product is null)
        {
            InvalidCompressorError invalidCompressorError = new();
            return VELVORAOutputMapper.MapVELVORATechDataOutput(new VELVORATechDataOutput
            {
                ErrorCode = invalidCompressorError.ErrorCode
            });
        }

        // Kept unscaled when FIType is On.
        double maxPowerConsumption = product.MaxPowerConsumptionAt50Hz;
        bool isTandem = product.Series is Series.Tandem;
        // For other products the 50 Hz value is scaled by speed relative to 1450, with the
        // hundreds digit of MotorId picking the speed. So 205 gives 2, then 1750, a factor of
        // about 1.207. Digits 1 or 3 keep the value, and any other digit makes it 0.
        if (product.FIType is not FrequencyInverterType.On)
        {
            int motorSpeedId = velvoraTechDataInput.MotorId / 100;
            double motorSpeedAt50Hz = motorSpeedId switch
            {
                1 or 3 => 1450.0,
                2 or 4 => 1750.0,
                _ => 0.0
            };

            maxPowerConsumption = product.MaxPowerConsumptionAt50Hz * (motorSpeedAt50Hz / 1450.0);
        }

        return VELVORAOutputMapper.MapVELVORATechDataOutput(new VELVORATechDataOutput
        {
            MaxPowerConsumption = maxPowerConsumption,
            IsProductTandem = isTandem,
        });
    }
}


public record VELVORATechDataInputDto
{
    public required string i_Typ { get; init; }
    public int i_CC { get; init; }
    public int i_Net { get; init; }
}

public record VELVORATechDataOutputDto
{
    public int result { get; init; }
    public int o_Mult { get; init; }
    public float o_PC { get; init; }
    public float o_SHT { get; init; }
    public float o_SMT { get; init; }
    public float o_SLT { get; init; }
}

public record VELVORATechDataInput
{
    public required string ProductName { get; init; }
    /// <summary>
    /// Its hundreds digit selects the motor speed in GetVELVORATechData.
    /// </summary>
    public int MotorId { get; init; }
}
