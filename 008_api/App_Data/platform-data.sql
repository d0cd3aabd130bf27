-- The platform database's small data set (Development mode, SQLite). Applied after
-- platform-schema.sql, which holds the tables of DbCtx's model and the seeders' rows (oils, oil
-- relations, CR product information). Enum columns hold the names the model writes (Series,
-- OperatingMode, UserMode, FIType, CRType). Temperatures of limit points are in °C (X = t0,
-- Y = tc); coefficient units as the compressors read them (specific power in kW per m³/h of
-- displacement, current in A over kW).
PRAGMA foreign_keys = ON;

INSERT INTO "Refrigerants" ("Code", "HasSuperheatFactor") VALUES
    ('R134a', 0), ('R404A', 0);

-- Capacity regulation: CS screws in steps of 25 %, VELVORA 4 and 6 cylinder piston compressors
-- by cylinder banks.
INSERT INTO "CapacityRegulations" ("Id", "Type", "Min", "IsDeleted", "CRProductInformationId") VALUES
    (1, 'CR1Stepped', 25, 0, 'CSH'),
    (2, 'CR1Stepped', 50, 0, '4cylstd'),
    (3, 'CR1Stepped', 33, 0, '6cylstd');

INSERT INTO "Products" ("Id", "ProductName", "Series", "SeriesCode", "Module", "MotorVersion", "NumberOfCylinders",
    "NominalDisplacement", "NominalRPM", "MinFrequency", "MaxFrequency", "MaxPowerConsumptionAt50Hz", "FIType",
    "SupportCapacityCalc", "IsDeleted", "UpdatedByDbGUI", "CapacityRegulationId") VALUES
    (1, 'CSX84', 'XPK', 'CS2019', 'CS', 1, 0, 84, 2900, 25, 60, 32000, 'WITHOUT', 1, 0, 0, 1),
    (2, 'CSX165', 'XPK', 'CS2019', 'CS', 1, 0, 165, 2900, 25, 60, 62000, 'WITHOUT', 1, 0, 0, 1),
    (3, 'VX4-48', 'STD', NULL, 'VELVORA', 1, 4, 48, 1450, 30, 70, 18000, 'WITHOUT', 1, 0, 0, 2),
    (4, 'VX6-99', 'STD', NULL, 'VELVORA', 1, 6, 99, 1450, 30, 70, 36000, 'WITHOUT', 1, 0, 0, 3);

-- Volumetric efficiency. CS (FunctionID 2): lambda = C1 + r (C4 + r C7), r = pc/p0;
-- VELVORA (FunctionID 1): lambda = C1 + C4 r^C7. C2, C3, C5, C6, C8, C9 add a tc dependence.
INSERT INTO "LambdaCoefficients" ("Id", "DataSetID", "OpMode", "FunctionID", "C1", "C2", "C3", "C4", "C5", "C6", "C7", "C8", "C9", "Refrigerant") VALUES
    (1, 1, 1, 2, 0.97, 0, 0, -0.035, 0, 0, 0, 0, 0, 'R134a'),
    (2, 2, 1, 2, 0.98, 0, 0, -0.036, 0, 0, 0, 0, 0, 'R404A'),
    (3, 3, 1, 1, 1.0, 0, 0, -0.045, 0, 0, 1.0, 0, 0, 'R134a'),
    (4, 4, 1, 1, 1.0, 0, 0, -0.042, 0, 0, 1.0, 0, 0, 'R404A');

-- Specific power in kW per m³/h of displacement: (C1 + C2 tc + ...) + (C5 + C6 tc + ...) t0 + ...
INSERT INTO "SpecificPowerCoefficients" ("Id", "C1", "C2", "C3", "C4", "C5", "C6", "C7", "C8", "C9", "C10", "C11", "C12", "C13", "C14", "C15", "C16") VALUES
    (1, 0.063, 0.00242, 0, 0, 0.00104, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
    (2, 0.135, 0.00525, 0, 0, 0.00225, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
    (3, 0.069, 0.00265, 0, 0, 0.00115, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
    (4, 0.1425, 0.00555, 0, 0, 0.00240, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);

-- Current in A from the power in kW: C1 + C2 P + ...
INSERT INTO "CurrentCoefficients" ("Id", "C1", "C2", "C3", "C4", "C5") VALUES
    (1, 2.0, 1.75, 0, 0, 0),
    (2, 1.5, 1.80, 0, 0, 0);

-- The CS sizes have a set each per refrigerant (same efficiency polynomials, per m³/h of
-- displacement, different oil flow); the VELVORA sizes share one set per refrigerant.
INSERT INTO "Coefficients" ("Id", "IsDeleted", "LambdaCoefficientId", "SpecificPowerCoefficientId", "CurrentCoefficientId") VALUES
    (1, 0, 1, 1, 1),
    (2, 0, 2, 2, 1),
    (3, 0, 3, 3, 2),
    (4, 0, 4, 4, 2),
    (5, 0, 1, 1, 1),
    (6, 0, 2, 2, 1);

-- CS part load (FunctionID 2): lambda factor C1 + C2 r + C3 r² + C4 tc, power factor
-- C5 + C6 r + C7 r² + C8 tc.
INSERT INTO "MechanicalCRCoefficients" ("Id", "CapacityRegulation", "Refrigerant", "C1", "C2", "C3", "C4", "C5", "C6", "C7", "C8") VALUES
    (1, 25, 'R134a', 0.27, -0.005, 0, 0, 0.40, 0.004, 0, 0),
    (1, 50, 'R134a', 0.52, -0.005, 0, 0, 0.60, 0.004, 0, 0),
    (1, 75, 'R134a', 0.76, -0.003, 0, 0, 0.80, 0.002, 0, 0),
    (1, 25, 'R404A', 0.27, -0.005, 0, 0, 0.40, 0.004, 0, 0),
    (1, 50, 'R404A', 0.52, -0.005, 0, 0, 0.60, 0.004, 0, 0),
    (1, 75, 'R404A', 0.76, -0.003, 0, 0, 0.80, 0.002, 0, 0);
INSERT INTO "CoefficientsMechanicalCRCoefficient" ("CoefficientsId", "MechanicalCRCoefficientId", "MechanicalCRCoefficientCapacityRegulation", "MechanicalCRCoefficientRefrigerant") VALUES
    (1, 1, 25, 'R134a'), (1, 1, 50, 'R134a'), (1, 1, 75, 'R134a'),
    (2, 1, 25, 'R404A'), (2, 1, 50, 'R404A'), (2, 1, 75, 'R404A'),
    (5, 1, 25, 'R134a'), (5, 1, 50, 'R134a'), (5, 1, 75, 'R134a'),
    (6, 1, 25, 'R404A'), (6, 1, 50, 'R404A'), (6, 1, 75, 'R404A');

-- CS oil volume flow in m³/s: F sqrt(pc - p0 [bar] - B), per capacity step.
INSERT INTO "OilVolumeFlowCoefficients" ("Id", "CapacityRegulation", "F", "B", "FExternalCooling", "BExternalCooling") VALUES
    (1, 100, 1.5e-4, 1.5, 1.5e-4, 1.5), (1, 75, 1.2e-4, 1.5, 1.2e-4, 1.5), (1, 50, 0.93e-4, 1.5, 0.93e-4, 1.5), (1, 25, 0.68e-4, 1.5, 0.68e-4, 1.5),
    (2, 100, 2.9e-4, 1.5, 2.9e-4, 1.5), (2, 75, 2.3e-4, 1.5, 2.3e-4, 1.5), (2, 50, 1.8e-4, 1.5, 1.8e-4, 1.5), (2, 25, 1.3e-4, 1.5, 1.3e-4, 1.5);
INSERT INTO "CoefficientsOilVolumeFlowCoefficient" ("CoefficientsId", "OilVolumeFlowCoefficientId", "OilVolumeFlowCoefficientCapacityRegulation") VALUES
    (1, 1, 100), (1, 1, 75), (1, 1, 50), (1, 1, 25),
    (2, 1, 100), (2, 1, 75), (2, 1, 50), (2, 1, 25),
    (5, 2, 100), (5, 2, 75), (5, 2, 50), (5, 2, 25),
    (6, 2, 100), (6, 2, 75), (6, 2, 50), (6, 2, 25);

-- VELVORA part load: power factor of a cylinder bank step, C1 + C2 t0 + C3 t0² + C4 t0³
-- (4 cylinders read the 50 % row, 6 cylinders the 33 % and 66 % rows).
INSERT INTO "PowerCRCoefficients" ("Id", "CapacityRegulation", "C1", "C2", "C3", "C4") VALUES
    (1, 33, 0.40, -0.002, 0, 0), (1, 50, 0.58, -0.0015, 0, 0), (1, 66, 0.72, -0.001, 0, 0);
INSERT INTO "CoefficientsPowerCRCoefficient" ("CoefficientsId", "PowerCRCoefficientId", "PowerCRCoefficientCapacityRegulation") VALUES
    (3, 1, 33), (3, 1, 50), (3, 1, 66), (4, 1, 33), (4, 1, 50), (4, 1, 66);

INSERT INTO "ProductRefrigerants" ("ProductId", "RefrigerantCode", "OperatingMode", "CoefficientsId", "IsVisible") VALUES
    (1, 'R134a', 'STANDARD', 1, 1), (1, 'R404A', 'STANDARD', 2, 1),
    (2, 'R134a', 'STANDARD', 5, 1), (2, 'R404A', 'STANDARD', 6, 1),
    (3, 'R134a', 'STANDARD', 3, 1), (3, 'R404A', 'STANDARD', 4, 1),
    (4, 'R134a', 'STANDARD', 3, 1), (4, 'R404A', 'STANDARD', 4, 1);

-- One limits map per product refrigerant (standard user mode, 100 % step). The model maps the
-- ProductRefrigerant navigation to its own key columns (ProductRefrigerant*): they repeat the key.
INSERT INTO "LimitsData" ("Id", "ProductId", "RefrigerantCode", "OperatingMode", "UserMode", "CrStep", "LimitsFilenameId",
    "ProductRefrigerantProductId", "ProductRefrigerantRefrigerantCode", "ProductRefrigerantOperatingMode") VALUES
    (1, 1, 'R134a', 'STANDARD', 'STANDARD', 100, 'CS-R134a', 1, 'R134a', 'STANDARD'),
    (2, 1, 'R404A', 'STANDARD', 'STANDARD', 100, 'CS-R404A', 1, 'R404A', 'STANDARD'),
    (3, 2, 'R134a', 'STANDARD', 'STANDARD', 100, 'CS-R134a', 2, 'R134a', 'STANDARD'),
    (4, 2, 'R404A', 'STANDARD', 'STANDARD', 100, 'CS-R404A', 2, 'R404A', 'STANDARD'),
    (5, 3, 'R134a', 'STANDARD', 'STANDARD', 100, 'VX-R134a', 3, 'R134a', 'STANDARD'),
    (6, 3, 'R404A', 'STANDARD', 'STANDARD', 100, 'VX-R404A', 3, 'R404A', 'STANDARD'),
    (7, 4, 'R134a', 'STANDARD', 'STANDARD', 100, 'VX-R134a', 4, 'R134a', 'STANDARD'),
    (8, 4, 'R404A', 'STANDARD', 'STANDARD', 100, 'VX-R404A', 4, 'R404A', 'STANDARD');

-- Application envelopes (X = t0, Y = tc in °C). "all" is the envelope; "CR n" the part of it
-- open to a capacity step of n %.
INSERT INTO "LimitsRegions" ("LimitsDataId", "TypeIdentifier", "PointsJson") VALUES
    (1, 'all',   '[{"X":-25,"Y":20},{"X":-25,"Y":50},{"X":-10,"Y":65},{"X":20,"Y":70},{"X":20,"Y":30},{"X":10,"Y":20}]'),
    (1, 'CR 25', '[{"X":-25,"Y":20},{"X":-25,"Y":45},{"X":20,"Y":45},{"X":20,"Y":30},{"X":10,"Y":20}]'),
    (1, 'CR 50', '[{"X":-25,"Y":20},{"X":-25,"Y":50},{"X":-10,"Y":55},{"X":20,"Y":55},{"X":20,"Y":30},{"X":10,"Y":20}]'),
    (1, 'CR 75', '[{"X":-25,"Y":20},{"X":-25,"Y":50},{"X":-10,"Y":60},{"X":20,"Y":62},{"X":20,"Y":30},{"X":10,"Y":20}]'),
    (2, 'all',   '[{"X":-45,"Y":20},{"X":-45,"Y":40},{"X":-30,"Y":50},{"X":-10,"Y":55},{"X":7.5,"Y":55},{"X":7.5,"Y":25},{"X":0,"Y":20}]'),
    (2, 'CR 25', '[{"X":-45,"Y":20},{"X":-45,"Y":40},{"X":7.5,"Y":40},{"X":7.5,"Y":25},{"X":0,"Y":20}]'),
    (2, 'CR 50', '[{"X":-45,"Y":20},{"X":-45,"Y":40},{"X":-30,"Y":45},{"X":7.5,"Y":45},{"X":7.5,"Y":25},{"X":0,"Y":20}]'),
    (2, 'CR 75', '[{"X":-45,"Y":20},{"X":-45,"Y":40},{"X":-30,"Y":50},{"X":7.5,"Y":50},{"X":7.5,"Y":25},{"X":0,"Y":20}]'),
    (3, 'all',   '[{"X":-25,"Y":20},{"X":-25,"Y":50},{"X":-10,"Y":65},{"X":20,"Y":70},{"X":20,"Y":30},{"X":10,"Y":20}]'),
    (3, 'CR 25', '[{"X":-25,"Y":20},{"X":-25,"Y":45},{"X":20,"Y":45},{"X":20,"Y":30},{"X":10,"Y":20}]'),
    (3, 'CR 50', '[{"X":-25,"Y":20},{"X":-25,"Y":50},{"X":-10,"Y":55},{"X":20,"Y":55},{"X":20,"Y":30},{"X":10,"Y":20}]'),
    (3, 'CR 75', '[{"X":-25,"Y":20},{"X":-25,"Y":50},{"X":-10,"Y":60},{"X":20,"Y":62},{"X":20,"Y":30},{"X":10,"Y":20}]'),
    (4, 'all',   '[{"X":-45,"Y":20},{"X":-45,"Y":40},{"X":-30,"Y":50},{"X":-10,"Y":55},{"X":7.5,"Y":55},{"X":7.5,"Y":25},{"X":0,"Y":20}]'),
    (4, 'CR 25', '[{"X":-45,"Y":20},{"X":-45,"Y":40},{"X":7.5,"Y":40},{"X":7.5,"Y":25},{"X":0,"Y":20}]'),
    (4, 'CR 50', '[{"X":-45,"Y":20},{"X":-45,"Y":40},{"X":-30,"Y":45},{"X":7.5,"Y":45},{"X":7.5,"Y":25},{"X":0,"Y":20}]'),
    (4, 'CR 75', '[{"X":-45,"Y":20},{"X":-45,"Y":40},{"X":-30,"Y":50},{"X":7.5,"Y":50},{"X":7.5,"Y":25},{"X":0,"Y":20}]'),
    (5, 'all',   '[{"X":-20,"Y":20},{"X":-20,"Y":50},{"X":-5,"Y":65},{"X":15,"Y":70},{"X":15,"Y":30},{"X":5,"Y":20}]'),
    (6, 'all',   '[{"X":-40,"Y":20},{"X":-40,"Y":40},{"X":-25,"Y":50},{"X":-5,"Y":55},{"X":5,"Y":55},{"X":5,"Y":25},{"X":0,"Y":20}]'),
    (7, 'all',   '[{"X":-20,"Y":20},{"X":-20,"Y":50},{"X":-5,"Y":65},{"X":15,"Y":70},{"X":15,"Y":30},{"X":5,"Y":20}]'),
    (8, 'all',   '[{"X":-40,"Y":20},{"X":-40,"Y":40},{"X":-25,"Y":50},{"X":-5,"Y":55},{"X":5,"Y":55},{"X":5,"Y":25},{"X":0,"Y":20}]');
