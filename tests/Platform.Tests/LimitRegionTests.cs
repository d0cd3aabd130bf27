/*
 * Checks how the operating mode service handles limits for one compressor with two square regions,
 * one for motor 2 and one for motor 1, which reaches a lower T0. Check runs
 * FindValidOperatingModePerProduct for a single point in °C and returns the single result. A point
 * in motor 2's region succeeds, a point only motor 1 covers advises that motor, and a point
 * outside both gives the error of the nearest limit with its deviation.
 */
using Domain.Exceptions;
using Domain.Models;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;

namespace Platform.Tests;

public class LimitRegionTests
{
    // Motor 2 (the product's own) covers T0 -20..10 °C, the larger motor 1 covers T0 -30..10 °C;
    // both TC 20..60 °C.
    private static readonly Domain.Models.BriroLixEntities.ProductRefrigerant Compressor = Inputs.ProductRefrigerant(2,
        Inputs.Region("motor 2", -20, 10, 20, 60),
        Inputs.Region("motor 1", -30, 10, 20, 60));

    private static async Task<Domain.Results.Result> Check(double t0, double tc)
    {
        // The repository reports motor versions 2 and then 1.
        var service = new TestOperatingModeService(new MotorVersionsRepository(2, 1));
        var result = await service.FindValidOperatingModePerProduct([Compressor], Inputs.Celsius(t0, tc),
            new Settings { UnitSystem = UnitSystem.SI, UserMode = UserMode.STANDARD }, ReferenceTemperature.Mean, 0, 0, 100);
        // Assert.Single also makes sure there is exactly one result for the one product.
        return Assert.Single(result).result;
    }

    [Fact]
    public async Task Operating_point_inside_the_motor_region_is_valid()
    {
        Assert.True((await Check(-10, 40)).IsSuccess);
    }

    [Fact]
    public async Task Operating_point_only_a_larger_motor_covers_advises_that_motor()
    {
        Assert.IsType<ChooseMotor1Error>((await Check(-25, 40)).Error);
    }

    /// <summary>
    /// T0 -40 is 20 K below motor 2's lowest T0 of -20, not motor 1's -30, so the reported limit is
    /// that of motor 2; TC 65 is 5 K above 60. The message has one decimal with a comma.
    /// </summary>
    [Theory]
    [InlineData(-40, 40, typeof(LowEvaporatingTempError), "-20,0 °C", 20)]
    [InlineData(0, 65, typeof(HighCondensingTempError), "60,0 °C", 5)]
    public async Task Operating_point_outside_every_motor_reports_the_nearest_limit(double t0, double tc, Type error, string limit, double deviation)
    {
        var result = await Check(t0, tc);

        var outside = Assert.IsAssignableFrom<OperatingPointOutsideOfLimitError>(result.Error);
        Assert.IsType(error, outside);
        Assert.Equal(deviation, outside.TemperatureDeviation, 3);
        Assert.Equal(limit, outside.Message);
    }

    [Theory]
    [InlineData(new double[] { -10, 40, 0, 30 }, true)]
    [InlineData(new double[] { -10, 40, -25, 30 }, false)]
    public void All_operating_points_must_lie_in_the_selected_motor_region(double[] points, bool expected)
    {
        var service = new TestOperatingModeService(new MotorVersionsRepository(2, 1));
        // The regions for CR step 100 and motor 2; Chunk(2) pairs the values into points, so (0,
        // 30) lies in motor 2's square, while (-25, 30) lies only in motor 1's and makes the
        // second set fail.
        var regions = service.GetLimitRegionsForSelectedCrAndMotorVersion(Compressor.LimitsData.First().LimitsRegions, 100, 2);
        var operatingPoints = points.Chunk(2).Select(p => Inputs.Celsius(p[0], p[1])).ToList();

        Assert.Equal(expected, service.AreAllOperatingPointsInsideAnyLimitRegion(operatingPoints, regions));
    }
}
