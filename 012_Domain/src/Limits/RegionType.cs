/*
 * Defines the kinds of region used by limit data as records that compare by value. Each leaf type
 * supplies a display Identifier and the lower-case patterns it is matched by. CompositeRegionType
 * joins two regions with an operator, which builds a binary tree. The base-class queries walk that
 * tree: Is compares regions by record equality, Is<T> and ContainsAll look for leaf types at any
 * depth, and TryExtract scans the flattened leaves in order. Frequency, Cr and CrMaxLimit also
 * expose a numeric Constraint through ILimitConstraint.
 */
using System.Diagnostics.CodeAnalysis;

namespace Domain.Limits;

public abstract record RegionType
{
    public abstract string Identifier { get; }


    /// <summary>
    /// By default the only pattern is the lower-cased Identifier. BSE170 and Custom rely on this,
    /// so Custom("Foo") is matched by "foo".
    /// </summary>
    public virtual IEnumerable<string> GetPatterns()
    {
        yield return Identifier.ToLower();
    }

    /// <summary>
    /// Record equality compares values, so MotorVersion(2) does not equal MotorVersion(3). For a
    /// composite, only its two direct children are compared: in (A and B) or C, Is(C) is true but
    /// Is(A) is false, because the left child is itself a composite.
    /// </summary>
    public bool Is(RegionType type) => this switch
    {
        CompositeRegionType composite => composite.Left.Equals(type) || composite.Right.Equals(type),
        _ => Equals(type),
    };

    /// <summary>
    /// This recurses through OneOfCompositeIs, so composites are searched to any depth, but only
    /// their children are tested, never the composite itself. Base types count as well, so
    /// Is&lt;Superheat&gt;() is true for a SuperheatLessThan.
    /// </summary>
    public bool Is<T>() where T : RegionType => this switch
    {
        CompositeRegionType composite => composite.OneOfCompositeIs<T>(),
        _ => this is T,
    };

    /// <summary>
    /// T1 and T2 may sit anywhere in the tree. When T1 and T2 are the same type, a single leaf
    /// satisfies both.
    /// </summary>
    public bool ContainsAll<T1, T2>(CompositionOperator? withOperator = null)
        where T1 : RegionType
        where T2 : RegionType
    {
        if (!Is<T1>() || !Is<T2>())
            return false;
        // With no operator requested, the presence of both types is enough.
        if (withOperator == null)
            return true;

        // Only the top-level operator is compared, so nested operators are ignored. A
        // non-composite region returns false whenever an operator is requested.
        return this is CompositeRegionType composite
            && composite.Operator == withOperator.Value;
    }

    /// <summary>
    /// For a composite, this returns the first leaf of type T in left-to-right order.
    /// </summary>
    public bool TryExtract<T>([NotNullWhen(true)] out T? region) where T : RegionType
    {
        switch (this)
        {
            case CompositeRegionType composite:
                // GetPrimitiveRegions never yields a composite, so asking for CompositeRegionType
                // finds nothing in this branch.
                foreach (var primitive in composite.GetPrimitiveRegions())
                    if (primitive is T @match)
                    {
                        region = @match;
                        return true;
                    }
                break;
            // This case is reached only for non-composite regions, because the composite case is
            // listed first.
            case T match:
                region = match;
                return true;
        }

        region = null;
        return false;
    }

    /// <summary>
    /// The version appears in the Identifier ("motor 4"), but the pattern is just "motor", so every
    /// version shares it.
    /// </summary>
    public sealed record MotorVersion(int Version) : RegionType
    {
        public override string Identifier => $"motor {Version}";

        public override IEnumerable<string> GetPatterns() => ["motor"];
    }

    public sealed record AdditionalCooling() : RegionType
    {
        public override string Identifier => "Fan";

        public override IEnumerable<string> GetPatterns() => ["fan"];
    }

    /// <summary>
    /// Frequency(50) gives the Identifier "Frequency 50Hz (max Tc)" and a Constraint of 50.
    /// </summary>
    public sealed record Frequency(int ValueInHertz) : RegionType, ILimitConstraint
    {
        public override string Identifier => $"Frequency {ValueInHertz}Hz (max Tc)";

        public int Constraint => ValueInHertz;

        public override IEnumerable<string> GetPatterns() => ["frequency"];
    }

    /// <summary>
    /// Superheat and SuctionGasTemperature are abstract bases whose subclasses override the
    /// Identifier and pattern. The subclasses add the comparison sign ("DTOH&gt;", "tOH&lt;") but
    /// not the bound value, so SuperheatGreaterThan(5) and SuperheatGreaterThan(10) share an
    /// Identifier while being unequal records.
    /// </summary>
    public abstract record Superheat : RegionType
    {
        public override string Identifier => $"DTOH";

        public override IEnumerable<string> GetPatterns() => ["dtoh"];
    }

    public sealed record SuperheatGreaterThan(int TemperatureDifference) : Superheat
    {
        public override string Identifier => $"DTOH>";

        public override IEnumerable<string> GetPatterns() => ["dtoh>"];
    }

    public sealed record SuperheatLessThan(int TemperatureDifference) : Superheat
    {
        public override string Identifier => $"DTOH<";

        public override IEnumerable<string> GetPatterns() => ["dtoh<"];
    }

    public abstract record SuctionGasTemperature : RegionType
    {
        public override string Identifier => $"tOH";

        public override IEnumerable<string> GetPatterns() => ["toh"];
    }

    public sealed record SuctionGasTemperatureGreaterThan(int TemperatureInCelsius) : SuctionGasTemperature
    {
        public override string Identifier => $"tOH>";

        public override IEnumerable<string> GetPatterns() => ["toh>"];
    }

    public sealed record SuctionGasTemperatureLessThan(int TemperatureInCelsius) : SuctionGasTemperature
    {
        public override string Identifier => $"tOH<";

        public override IEnumerable<string> GetPatterns() => ["toh<"];
    }

    /// <summary>
    /// "When cr is specified, it has priority over all."
    /// </summary>
    public sealed record Cr(int CrValue) : RegionType, ILimitConstraint
    {
        public override string Identifier => $"CR";

        public int Constraint => CrValue;

        public override IEnumerable<string> GetPatterns() => ["cr"];
    }

    public sealed record CrMinimum() : RegionType
    {
        public override string Identifier => $"CRmin";

        public override IEnumerable<string> GetPatterns() => ["crmin"];
    }

    public sealed record CrHidden(int CrValue) : RegionType
    {
        public override string Identifier => $"CRhidden";

        public override IEnumerable<string> GetPatterns() => ["crhidden"];
    }

    public sealed record CrMaxLimit() : RegionType, ILimitConstraint
    {
        public override string Identifier => $"CRlim";

        /// <summary>
        /// This Constraint is the same for every instance, unlike Cr, whose Constraint comes from
        /// its parameter.
        /// </summary>
        public int Constraint => 75;

        public override IEnumerable<string> GetPatterns() => ["crlim"];
    }

    public sealed record RiExtended() : RegionType
    {
        public override string Identifier => $"RI Extended";

        public override IEnumerable<string> GetPatterns() => ["RI Extended"];
    }

    public sealed record IqModuleWithRi() : RegionType
    {
        public override string Identifier => $"RI IQ";

        public override IEnumerable<string> GetPatterns() => ["ri iq"];
    }

    public sealed record MaxPowerConsumptionOfFi() : RegionType
    {
        public override string Identifier => $"Imax";

        public override IEnumerable<string> GetPatterns() => ["imax"];
    }

    /// <summary>
    /// Only valid for Biomass with IQ 2500, ignore if there's a conflict.
    /// </summary>
    public sealed record LiquidInjection() : RegionType
    {
        public override string Identifier => $"LI";

        public override IEnumerable<string> GetPatterns() => ["li"];
    }

    public sealed record LiquidInjectionTemp() : RegionType
    {
        public override string Identifier => $"LI (temp)";

        /// <summary>
        /// Both spellings, with and without parentheses, match this one type.
        /// </summary>
        public override IEnumerable<string> GetPatterns() => ["li (temp)", "li temp"];
    }

    public sealed record OilCooling() : RegionType
    {
        public override string Identifier => $"OC";

        public override IEnumerable<string> GetPatterns() => ["oc"];
    }

    /// <summary>
    /// Region of the limits where the oil BSE170 is needed; its pattern is the lower-cased
    /// identifier.
    /// </summary>
    public sealed record BSE170() : RegionType
    {
        public override string Identifier => $"BSE170";
    }

    /// <summary>
    /// Applies to all regions, unless there's a conflict.
    /// </summary>
    public sealed record All() : RegionType
    {
        public override string Identifier => $"all";

        public override IEnumerable<string> GetPatterns() => ["all"];
    }

    /// <summary>
    /// Applies to all refrigerants, unless there's a conflict.
    /// </summary>
    public sealed record Exceptions() : RegionType
    {
        public override string Identifier => $"exceptions";

        public override IEnumerable<string> GetPatterns() => ["exceptions"];
    }

    /// <summary>
    /// Custom has no GetPatterns override, so its pattern is the lower-cased Value from the base
    /// method.
    /// </summary>
    public sealed record Custom(string Value) : RegionType
    {
        public override string Identifier => Value;
    }

    public sealed record CompositeRegionType(
        RegionType Left, CompositionOperator Operator, RegionType Right
    ) : RegionType
    {
        /// <summary>
        /// Any operator other than And is printed as "or". For MotorVersion(2) Or
        /// AdditionalCooling, the Identifier is "motor 2 or Fan". Nested composites are joined
        /// without brackets.
        /// </summary>
        public override string Identifier => $"{Left.Identifier} {(Operator == CompositionOperator.And ? "and" : "or")} {Right.Identifier}";

        public bool OneOfCompositeIs<T>() where T : RegionType
            => Left.Is<T>() || Right.Is<T>();

        /// <summary>
        /// The traversal is depth-first with left before right, so (A and B) or (C or D) yields A,
        /// B, C, D. Only leaves are returned, never the composites that join them.
        /// </summary>
        public IEnumerable<RegionType> GetPrimitiveRegions()
        {
            if (Left is CompositeRegionType leftComposite)
            {
                foreach (var primitive in leftComposite.GetPrimitiveRegions())
                    yield return primitive;
            }
            else
                yield return Left;

            if (Right is CompositeRegionType rightComposite)
            {
                foreach (var primitive in rightComposite.GetPrimitiveRegions())
                    yield return primitive;
            }
            else
                yield return Right;
        }
    }
}
