/*
 * Checks how a four-cornered limit region sorts operating points given as (T0, TC). A point inside
 * or on a border reports InsideLimits and no valid temperature. A point outside reports the limit
 * it crosses, the admissible temperature on that limit and its distance from it. The tests also
 * check that the region's points survive the stored JSON and that its type string parses into
 * region types.
 */
using Domain.Extensions;
using Domain.Limits;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;

namespace Domain.Tests;

public class LimitsTests
{
    // T0 from -40 to 10 °C; TC from 20 to 50 °C at T0 = -40 rising to 60 °C at T0 = 10.
    private static readonly LimitsRegions Region = new()
    {
        TypeIdentifier = "motor 1",
        Points = [new Point(-40, 20), new Point(10, 20), new Point(10, 60), new Point(-40, 50)],
    };

    /// <summary>
    /// (-10, 40) lies below the upper border, which is 56 at T0 -10; (10, 30) sits on the right
    /// edge, and the edge counts as inside.
    /// </summary>
    [Theory]
    [InlineData(-10, 40)]
    [InlineData(10, 30)]
    public void PointInsideOrOnBorder_IsInside(double t0, double tc)
    {
        var status = new OperatingPoint(t0, tc).GetOPPositionRegardingLimitRegions(Region);

        Assert.Equal(OperatingPointLimitPosition.InsideLimits, status.OperatingPointLimitPosition);
        Assert.Null(status.ValidTemp);
    }

    /// <summary>
    /// The upper border runs from TC 50 at T0 -40 to TC 60 at T0 10, so at T0 -15 it lies at 50 +
    /// 0.2 × 25 = 55 and TC 57 is 2 above it. The other rows measure against the flat TC 20 floor
    /// and the T0 edges at -40 and 10.
    /// </summary>
    [Theory]
    [InlineData(-15, 57, OperatingPointLimitPosition.HighTc, 55, 2)]
    [InlineData(-10, 15, OperatingPointLimitPosition.LowTc, 20, 5)]
    [InlineData(-43, 30, OperatingPointLimitPosition.LowT0, -40, 3)]
    [InlineData(12, 30, OperatingPointLimitPosition.HighT0, 10, 2)]
    public void PointOutside_ReportsNearestCrossedLimit(double t0, double tc, OperatingPointLimitPosition position, double validTemp, double deviation)
    {
        // This test calls the static form on Limits.Limits; the other tests call it as an
        // extension on OperatingPoint.
        var status = Limits.Limits.GetOPPositionRegardingLimitRegions(new OperatingPoint(t0, tc), Region);

        Assert.Equal(position, status.OperatingPointLimitPosition);
        Assert.Equal(validTemp, status.ValidTemp!.Value, 1e-9);
        Assert.Equal(deviation, status.TemperatureDeviation, 1e-9);
    }

    [Fact]
    public void MaxTcAtT0_IsTheUpperBorder()
    {
        // The limits service pushes TC to the maximum to read the highest admissible TC at a T0.
        var status = new OperatingPoint(-15, double.MaxValue).GetOPPositionRegardingLimitRegions(Region);

        // An unbounded TC still yields the border value at this T0 as the valid temperature, not
        // the input TC.
        Assert.Equal(OperatingPointLimitPosition.HighTc, status.OperatingPointLimitPosition);
        Assert.Equal(55, status.ValidTemp!.Value, 1e-9);
    }

    [Fact]
    public void Points_RoundTripThroughTheStoredJson()
    {
        // Only PointsJson is copied, so Points on the new region must be rebuilt from the JSON.
        var stored = new LimitsRegions { TypeIdentifier = "all", PointsJson = Region.PointsJson };

        Assert.Equal(Region.Points, stored.Points);
    }

    [Fact]
    public void RegionType_IsParsedFromTheStoredIdentifier()
    {
        var region = new LimitsRegions { TypeIdentifier = "motor 2 and Fan" };

        Assert.True(region.Type.Is(new RegionType.MotorVersion(2)));
        Assert.True(region.Type.Is<RegionType.AdditionalCooling>());

        // "and" binds closer than "or".
        var grouped = new LimitsRegions { TypeIdentifier = "motor 2 and Fan or all" };
        // With "and" grouped first, the expression splits into "motor 2 and Fan" or "all", and the
        // check asks for both kinds across that Or.
        Assert.True(grouped.Type.ContainsAll<RegionType.MotorVersion, RegionType.All>(CompositionOperator.Or));
    }
}
