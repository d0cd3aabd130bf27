-- Tables of DbCtx's model for SQLite, as EF Core generates them from the model (DbContext.Database.GenerateCreateScript()), with the seeders' rows (OilSeeder, OilCompressorRelationSeeder, CRProductInformationSeeder).
CREATE TABLE "AsyncMotorWithInverterData" (
    "DataSetID" INTEGER NOT NULL CONSTRAINT "PK_AsyncMotorWithInverterData" PRIMARY KEY AUTOINCREMENT,
    "P" REAL NOT NULL,
    "Dia" REAL NOT NULL,
    "Rfe" REAL NOT NULL,
    "Rs" REAL NOT NULL,
    "Ls" REAL NOT NULL,
    "Lag" REAL NOT NULL,
    "Rr" REAL NOT NULL,
    "Lr" REAL NOT NULL,
    "UpLSPM" REAL NOT NULL,
    "LLSPM" REAL NOT NULL
);


CREATE TABLE "CRProductInformation" (
    "Id" TEXT NOT NULL CONSTRAINT "PK_CRProductInformation" PRIMARY KEY,
    "AvailableCapacitySteps" TEXT NOT NULL,
    "IsDeleted" INTEGER NOT NULL DEFAULT 0
);


CREATE TABLE "CSLambdaFICoefficients" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_CSLambdaFICoefficients" PRIMARY KEY AUTOINCREMENT,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    "C5" REAL NOT NULL,
    "C6" REAL NOT NULL,
    "C7" REAL NOT NULL,
    "C8" REAL NOT NULL,
    "C9" REAL NOT NULL,
    "C10" REAL NOT NULL,
    "C11" REAL NOT NULL,
    "C12" REAL NOT NULL,
    "C13" REAL NOT NULL,
    "C14" REAL NOT NULL,
    "C15" REAL NOT NULL,
    "C16" REAL NOT NULL,
    "C17" REAL NOT NULL,
    "C18" REAL NOT NULL,
    "C19" REAL NOT NULL,
    "C20" REAL NOT NULL
);


CREATE TABLE "CSPowerFICoefficients" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_CSPowerFICoefficients" PRIMARY KEY AUTOINCREMENT,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    "C5" REAL NOT NULL,
    "C6" REAL NOT NULL,
    "C7" REAL NOT NULL,
    "C8" REAL NOT NULL,
    "C9" REAL NOT NULL,
    "C10" REAL NOT NULL,
    "C11" REAL NOT NULL,
    "C12" REAL NOT NULL,
    "C13" REAL NOT NULL,
    "C14" REAL NOT NULL,
    "C15" REAL NOT NULL,
    "C16" REAL NOT NULL,
    "C17" REAL NOT NULL,
    "C18" REAL NOT NULL,
    "C19" REAL NOT NULL,
    "C20" REAL NOT NULL
);


CREATE TABLE "CurrentCoefficients" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_CurrentCoefficients" PRIMARY KEY AUTOINCREMENT,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    "C5" REAL NOT NULL
);


CREATE TABLE "FirstPositionHintsForProducts" (
    "ProductId" INTEGER NOT NULL,
    "RefrigerantCode" TEXT NOT NULL,
    "AsercomHint" INTEGER NULL,
    "TentativeDataHint" INTEGER NULL,
    CONSTRAINT "PK_FirstPositionHintsForProducts" PRIMARY KEY ("ProductId", "RefrigerantCode")
);


CREATE TABLE "LambdaCoefficients" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_LambdaCoefficients" PRIMARY KEY AUTOINCREMENT,
    "DataSetID" INTEGER NOT NULL,
    "OpMode" INTEGER NOT NULL,
    "FunctionID" INTEGER NOT NULL,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    "C5" REAL NOT NULL,
    "C6" REAL NOT NULL,
    "C7" REAL NOT NULL,
    "C8" REAL NOT NULL,
    "C9" REAL NOT NULL,
    "Refrigerant" TEXT NOT NULL
);


CREATE TABLE "LambdaCRFactorCoefficient" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_LambdaCRFactorCoefficient" PRIMARY KEY AUTOINCREMENT,
    "DataSetID" INTEGER NOT NULL,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    "Refrigerant" TEXT NOT NULL
);


CREATE TABLE "LambdaFICoefficients" (
    "DataSetID" INTEGER NOT NULL CONSTRAINT "PK_LambdaFICoefficients" PRIMARY KEY AUTOINCREMENT,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL
);


CREATE TABLE "LiEcoCoefficient" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_LiEcoCoefficient" PRIMARY KEY AUTOINCREMENT,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    "C5" REAL NOT NULL,
    "C6" REAL NOT NULL,
    "C7" REAL NOT NULL
);


CREATE TABLE "MechanicalCRCoefficients" (
    "Id" INTEGER NOT NULL,
    "CapacityRegulation" INTEGER NOT NULL,
    "Refrigerant" TEXT NOT NULL,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    "C5" REAL NOT NULL,
    "C6" REAL NOT NULL,
    "C7" REAL NOT NULL,
    "C8" REAL NOT NULL,
    CONSTRAINT "PK_MechanicalCRCoefficients" PRIMARY KEY ("Id", "Refrigerant", "CapacityRegulation")
);


CREATE TABLE "OilCoolerCoefficients" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_OilCoolerCoefficients" PRIMARY KEY AUTOINCREMENT,
    "Refrigerant" TEXT NOT NULL,
    "C0" REAL NOT NULL,
    "C1" REAL NOT NULL,
    "R0" REAL NOT NULL,
    "R1" REAL NOT NULL
);


CREATE TABLE "Oils" (
    "Id" TEXT NOT NULL CONSTRAINT "PK_Oils" PRIMARY KEY,
    "Name" TEXT NOT NULL,
    "Abbreviation" TEXT NOT NULL,
    "Description" TEXT NOT NULL,
    "CompressorSuffix" TEXT NULL
);


CREATE TABLE "OilVolumeFlowCoefficients" (
    "Id" INTEGER NOT NULL,
    "CapacityRegulation" INTEGER NOT NULL,
    "F" REAL NOT NULL,
    "B" REAL NOT NULL,
    "FExternalCooling" REAL NOT NULL,
    "BExternalCooling" REAL NOT NULL,
    CONSTRAINT "PK_OilVolumeFlowCoefficients" PRIMARY KEY ("Id", "CapacityRegulation")
);


CREATE TABLE "PowerCRCoefficients" (
    "Id" INTEGER NOT NULL,
    "CapacityRegulation" INTEGER NOT NULL,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    CONSTRAINT "PK_PowerCRCoefficients" PRIMARY KEY ("Id", "CapacityRegulation")
);


CREATE TABLE "PowerCRFactorCoefficient" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_PowerCRFactorCoefficient" PRIMARY KEY AUTOINCREMENT,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    "C5" REAL NOT NULL,
    "C6" REAL NOT NULL,
    "C7" REAL NOT NULL,
    "C8" REAL NOT NULL,
    "C9" REAL NOT NULL,
    "C10" REAL NOT NULL,
    "C11" REAL NOT NULL,
    "C12" REAL NOT NULL,
    "C13" REAL NOT NULL,
    "C14" REAL NOT NULL,
    "C15" REAL NOT NULL,
    "C16" REAL NOT NULL,
    "C17" REAL NOT NULL,
    "C18" REAL NOT NULL,
    "C19" REAL NOT NULL,
    "C20" REAL NOT NULL
);


CREATE TABLE "PowerFICoefficients" (
    "DataSetID" INTEGER NOT NULL CONSTRAINT "PK_PowerFICoefficients" PRIMARY KEY AUTOINCREMENT,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    "C5" REAL NOT NULL,
    "C6" REAL NOT NULL,
    "C7" REAL NOT NULL,
    "C8" REAL NOT NULL
);


CREATE TABLE "PowerOilPumpCoefficients" (
    "DataSetID" INTEGER NOT NULL CONSTRAINT "PK_PowerOilPumpCoefficients" PRIMARY KEY AUTOINCREMENT,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL
);


CREATE TABLE "Refrigerants" (
    "Code" TEXT NOT NULL CONSTRAINT "PK_Refrigerants" PRIMARY KEY,
    "HasSuperheatFactor" INTEGER NOT NULL DEFAULT 0
);


CREATE TABLE "SecondPositionHintsForProducts" (
    "ProductId" INTEGER NOT NULL CONSTRAINT "PK_SecondPositionHintsForProducts" PRIMARY KEY AUTOINCREMENT,
    "DesignCurrentHint" INTEGER NULL
);


CREATE TABLE "SpecificPowerCoefficients" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_SpecificPowerCoefficients" PRIMARY KEY AUTOINCREMENT,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    "C5" REAL NOT NULL,
    "C6" REAL NOT NULL,
    "C7" REAL NOT NULL,
    "C8" REAL NOT NULL,
    "C9" REAL NOT NULL,
    "C10" REAL NOT NULL,
    "C11" REAL NOT NULL,
    "C12" REAL NOT NULL,
    "C13" REAL NOT NULL,
    "C14" REAL NOT NULL,
    "C15" REAL NOT NULL,
    "C16" REAL NOT NULL
);


CREATE TABLE "SuperheatCoefficients" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_SuperheatCoefficients" PRIMARY KEY AUTOINCREMENT,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    "C5" REAL NOT NULL,
    "C6" REAL NOT NULL,
    "C7" REAL NOT NULL,
    "C8" REAL NOT NULL,
    "C9" REAL NOT NULL,
    "C10" REAL NOT NULL,
    "C11" REAL NOT NULL,
    "C12" REAL NOT NULL,
    "C13" REAL NOT NULL,
    "C14" REAL NOT NULL,
    "C15" REAL NOT NULL,
    "C16" REAL NOT NULL
);


CREATE TABLE "TranscriticalMassFlowCoefficients" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_TranscriticalMassFlowCoefficients" PRIMARY KEY AUTOINCREMENT,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    "C5" REAL NOT NULL,
    "C6" REAL NOT NULL,
    "C7" REAL NOT NULL,
    "C8" REAL NOT NULL,
    "C9" REAL NOT NULL,
    "C10" REAL NOT NULL
);


CREATE TABLE "TranscriticalPowerCoefficients" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_TranscriticalPowerCoefficients" PRIMARY KEY AUTOINCREMENT,
    "C1" REAL NOT NULL,
    "C2" REAL NOT NULL,
    "C3" REAL NOT NULL,
    "C4" REAL NOT NULL,
    "C5" REAL NOT NULL,
    "C6" REAL NOT NULL,
    "C7" REAL NOT NULL,
    "C8" REAL NOT NULL,
    "C9" REAL NOT NULL,
    "C10" REAL NOT NULL
);


CREATE TABLE "CapacityRegulations" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_CapacityRegulations" PRIMARY KEY AUTOINCREMENT,
    "Type" TEXT NULL,
    "Min" INTEGER NULL,
    "IsDeleted" INTEGER NOT NULL DEFAULT 0,
    "CRProductInformationId" TEXT NOT NULL,
    CONSTRAINT "FK_CapacityRegulations_CRProductInformation_CRProductInformationId" FOREIGN KEY ("CRProductInformationId") REFERENCES "CRProductInformation" ("Id") ON DELETE CASCADE
);


CREATE TABLE "OilCompressorRelations" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_OilCompressorRelations" PRIMARY KEY AUTOINCREMENT,
    "Module" TEXT NOT NULL,
    "Series" TEXT NOT NULL,
    "Refrigerant" TEXT NOT NULL,
    "OilApplication" TEXT NOT NULL,
    "OilId" TEXT NOT NULL,
    CONSTRAINT "FK_OilCompressorRelations_Oils_OilId" FOREIGN KEY ("OilId") REFERENCES "Oils" ("Id") ON DELETE CASCADE
);


CREATE TABLE "Coefficients" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_Coefficients" PRIMARY KEY AUTOINCREMENT,
    "IsDeleted" INTEGER NOT NULL DEFAULT 0,
    "LambdaCoefficientId" INTEGER NOT NULL,
    "SpecificPowerCoefficientId" INTEGER NOT NULL,
    "CurrentCoefficientId" INTEGER NOT NULL,
    "SuperheatCoefficientId" INTEGER NULL,
    "LambdaFICoefficientId" INTEGER NULL,
    "PowerOilPumpCoefficientId" INTEGER NULL,
    "LiEcoCoefficientId" INTEGER NULL,
    "PowerFICoefficientId" INTEGER NULL,
    "AsyncMotorWithInverterId" INTEGER NULL,
    "OilCoolerCoefficientId" INTEGER NULL,
    "LambdaCRFactorCoefficientId" INTEGER NULL,
    "PowerCRFactorCoefficientId" INTEGER NULL,
    "CSLambdaFICoefficientId" INTEGER NULL,
    "CSPowerFICoefficientId" INTEGER NULL,
    "TranscriticalPowerCoefficientId" INTEGER NULL,
    "TranscriticalMassFlowCoefficientId" INTEGER NULL,
    CONSTRAINT "FK_Coefficients_AsyncMotorWithInverterData_AsyncMotorWithInverterId" FOREIGN KEY ("AsyncMotorWithInverterId") REFERENCES "AsyncMotorWithInverterData" ("DataSetID"),
    CONSTRAINT "FK_Coefficients_CSLambdaFICoefficients_CSLambdaFICoefficientId" FOREIGN KEY ("CSLambdaFICoefficientId") REFERENCES "CSLambdaFICoefficients" ("Id"),
    CONSTRAINT "FK_Coefficients_CSPowerFICoefficients_CSPowerFICoefficientId" FOREIGN KEY ("CSPowerFICoefficientId") REFERENCES "CSPowerFICoefficients" ("Id"),
    CONSTRAINT "FK_Coefficients_CurrentCoefficients_CurrentCoefficientId" FOREIGN KEY ("CurrentCoefficientId") REFERENCES "CurrentCoefficients" ("Id") ON DELETE CASCADE,
    CONSTRAINT "FK_Coefficients_LambdaCRFactorCoefficient_LambdaCRFactorCoefficientId" FOREIGN KEY ("LambdaCRFactorCoefficientId") REFERENCES "LambdaCRFactorCoefficient" ("Id"),
    CONSTRAINT "FK_Coefficients_LambdaCoefficients_LambdaCoefficientId" FOREIGN KEY ("LambdaCoefficientId") REFERENCES "LambdaCoefficients" ("Id") ON DELETE CASCADE,
    CONSTRAINT "FK_Coefficients_LambdaFICoefficients_LambdaFICoefficientId" FOREIGN KEY ("LambdaFICoefficientId") REFERENCES "LambdaFICoefficients" ("DataSetID"),
    CONSTRAINT "FK_Coefficients_LiEcoCoefficient_LiEcoCoefficientId" FOREIGN KEY ("LiEcoCoefficientId") REFERENCES "LiEcoCoefficient" ("Id"),
    CONSTRAINT "FK_Coefficients_OilCoolerCoefficients_OilCoolerCoefficientId" FOREIGN KEY ("OilCoolerCoefficientId") REFERENCES "OilCoolerCoefficients" ("Id"),
    CONSTRAINT "FK_Coefficients_PowerCRFactorCoefficient_PowerCRFactorCoefficientId" FOREIGN KEY ("PowerCRFactorCoefficientId") REFERENCES "PowerCRFactorCoefficient" ("Id"),
    CONSTRAINT "FK_Coefficients_PowerFICoefficients_PowerFICoefficientId" FOREIGN KEY ("PowerFICoefficientId") REFERENCES "PowerFICoefficients" ("DataSetID"),
    CONSTRAINT "FK_Coefficients_PowerOilPumpCoefficients_PowerOilPumpCoefficientId" FOREIGN KEY ("PowerOilPumpCoefficientId") REFERENCES "PowerOilPumpCoefficients" ("DataSetID"),
    CONSTRAINT "FK_Coefficients_SpecificPowerCoefficients_SpecificPowerCoefficientId" FOREIGN KEY ("SpecificPowerCoefficientId") REFERENCES "SpecificPowerCoefficients" ("Id") ON DELETE CASCADE,
    CONSTRAINT "FK_Coefficients_SuperheatCoefficients_SuperheatCoefficientId" FOREIGN KEY ("SuperheatCoefficientId") REFERENCES "SuperheatCoefficients" ("Id"),
    CONSTRAINT "FK_Coefficients_TranscriticalMassFlowCoefficients_TranscriticalMassFlowCoefficientId" FOREIGN KEY ("TranscriticalMassFlowCoefficientId") REFERENCES "TranscriticalMassFlowCoefficients" ("Id"),
    CONSTRAINT "FK_Coefficients_TranscriticalPowerCoefficients_TranscriticalPowerCoefficientId" FOREIGN KEY ("TranscriticalPowerCoefficientId") REFERENCES "TranscriticalPowerCoefficients" ("Id")
);


CREATE TABLE "Products" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_Products" PRIMARY KEY AUTOINCREMENT,
    "ProductName" TEXT NOT NULL,
    "Series" TEXT NOT NULL,
    "SeriesCode" TEXT NULL,
    "Module" TEXT NOT NULL,
    "MotorVersion" INTEGER NOT NULL,
    "NumberOfCylinders" INTEGER NOT NULL,
    "NominalDisplacement" REAL NOT NULL,
    "NominalRPM" INTEGER NULL,
    "MinFrequency" REAL NULL,
    "MaxFrequency" REAL NULL,
    "MaxPowerConsumptionAt50Hz" REAL NOT NULL,
    "FIType" TEXT NOT NULL,
    "SupportCapacityCalc" INTEGER NOT NULL DEFAULT 0,
    "IsDeleted" INTEGER NOT NULL DEFAULT 0,
    "UpdatedByDbGUI" INTEGER NOT NULL DEFAULT 0,
    "CapacityRegulationId" INTEGER NULL,
    CONSTRAINT "FK_Products_CapacityRegulations_CapacityRegulationId" FOREIGN KEY ("CapacityRegulationId") REFERENCES "CapacityRegulations" ("Id")
);


CREATE TABLE "CoefficientsMechanicalCRCoefficient" (
    "CoefficientsId" INTEGER NOT NULL,
    "MechanicalCRCoefficientId" INTEGER NOT NULL,
    "MechanicalCRCoefficientCapacityRegulation" INTEGER NOT NULL,
    "MechanicalCRCoefficientRefrigerant" TEXT NOT NULL,
    CONSTRAINT "PK_CoefficientsMechanicalCRCoefficient" PRIMARY KEY ("CoefficientsId", "MechanicalCRCoefficientId", "MechanicalCRCoefficientRefrigerant", "MechanicalCRCoefficientCapacityRegulation"),
    CONSTRAINT "FK_CoefficientsMechanicalCRCoefficient_Coefficients_CoefficientsId" FOREIGN KEY ("CoefficientsId") REFERENCES "Coefficients" ("Id") ON DELETE CASCADE,
    CONSTRAINT "FK_CoefficientsMechanicalCRCoefficient_MechanicalCRCoefficients_MechanicalCRCoefficientId_MechanicalCRCoefficientRefrigerant_MechanicalCRCoefficientCapacityRegulation" FOREIGN KEY ("MechanicalCRCoefficientId", "MechanicalCRCoefficientRefrigerant", "MechanicalCRCoefficientCapacityRegulation") REFERENCES "MechanicalCRCoefficients" ("Id", "Refrigerant", "CapacityRegulation") ON DELETE CASCADE
);


CREATE TABLE "CoefficientsOilVolumeFlowCoefficient" (
    "CoefficientsId" INTEGER NOT NULL,
    "OilVolumeFlowCoefficientId" INTEGER NOT NULL,
    "OilVolumeFlowCoefficientCapacityRegulation" INTEGER NOT NULL,
    CONSTRAINT "PK_CoefficientsOilVolumeFlowCoefficient" PRIMARY KEY ("CoefficientsId", "OilVolumeFlowCoefficientId", "OilVolumeFlowCoefficientCapacityRegulation"),
    CONSTRAINT "FK_CoefficientsOilVolumeFlowCoefficient_Coefficients_CoefficientsId" FOREIGN KEY ("CoefficientsId") REFERENCES "Coefficients" ("Id") ON DELETE CASCADE,
    CONSTRAINT "FK_CoefficientsOilVolumeFlowCoefficient_OilVolumeFlowCoefficients_OilVolumeFlowCoefficientId_OilVolumeFlowCoefficientCapacityRegulation" FOREIGN KEY ("OilVolumeFlowCoefficientId", "OilVolumeFlowCoefficientCapacityRegulation") REFERENCES "OilVolumeFlowCoefficients" ("Id", "CapacityRegulation") ON DELETE CASCADE
);


CREATE TABLE "CoefficientsPowerCRCoefficient" (
    "CoefficientsId" INTEGER NOT NULL,
    "PowerCRCoefficientId" INTEGER NOT NULL,
    "PowerCRCoefficientCapacityRegulation" INTEGER NOT NULL,
    CONSTRAINT "PK_CoefficientsPowerCRCoefficient" PRIMARY KEY ("CoefficientsId", "PowerCRCoefficientId", "PowerCRCoefficientCapacityRegulation"),
    CONSTRAINT "FK_CoefficientsPowerCRCoefficient_Coefficients_CoefficientsId" FOREIGN KEY ("CoefficientsId") REFERENCES "Coefficients" ("Id") ON DELETE CASCADE,
    CONSTRAINT "FK_CoefficientsPowerCRCoefficient_PowerCRCoefficients_PowerCRCoefficientId_PowerCRCoefficientCapacityRegulation" FOREIGN KEY ("PowerCRCoefficientId", "PowerCRCoefficientCapacityRegulation") REFERENCES "PowerCRCoefficients" ("Id", "CapacityRegulation") ON DELETE CASCADE
);


CREATE TABLE "EconomizerData" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_EconomizerData" PRIMARY KEY AUTOINCREMENT,
    "ProductId" INTEGER NOT NULL,
    "EconomizerType" TEXT NOT NULL,
    "EcoVolumetricRatio" REAL NOT NULL,
    "MufflerDiameter" REAL NOT NULL,
    "EcoBoreDiameter" REAL NOT NULL,
    "EcoBoreCount" INTEGER NOT NULL,
    "InternalVolumetricRatio" REAL NOT NULL,
    "MinVolumetricRatio" REAL NULL,
    "MaxVolumetricRatio" REAL NULL,
    "PressureRatio" REAL NULL,
    "InternalVolumetricRatioForLowPressureRatio" REAL NULL,
    "InternalVolumetricRatioForHighPressureRatio" REAL NULL,
    "PowerConsumptionCoefficientForLowPressureRatio" REAL NULL,
    "PowerConsumptionCoefficientForHighPressureRatio" REAL NULL,
    "CR" INTEGER NULL,
    "PowerConsumptionCoefficient" REAL NULL,
    CONSTRAINT "FK_EconomizerData_Products_ProductId" FOREIGN KEY ("ProductId") REFERENCES "Products" ("Id") ON DELETE CASCADE
);


CREATE TABLE "ProductRefrigerants" (
    "ProductId" INTEGER NOT NULL,
    "RefrigerantCode" TEXT NOT NULL,
    "OperatingMode" TEXT NOT NULL,
    "CoefficientsId" INTEGER NOT NULL,
    "IsVisible" INTEGER NOT NULL,
    CONSTRAINT "PK_ProductRefrigerants" PRIMARY KEY ("ProductId", "RefrigerantCode", "OperatingMode"),
    CONSTRAINT "FK_ProductRefrigerants_Coefficients_CoefficientsId" FOREIGN KEY ("CoefficientsId") REFERENCES "Coefficients" ("Id") ON DELETE CASCADE,
    CONSTRAINT "FK_ProductRefrigerants_Products_ProductId" FOREIGN KEY ("ProductId") REFERENCES "Products" ("Id") ON DELETE CASCADE,
    CONSTRAINT "FK_ProductRefrigerants_Refrigerants_RefrigerantCode" FOREIGN KEY ("RefrigerantCode") REFERENCES "Refrigerants" ("Code") ON DELETE CASCADE
);


CREATE TABLE "LimitsData" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_LimitsData" PRIMARY KEY AUTOINCREMENT,
    "ProductId" INTEGER NOT NULL,
    "RefrigerantCode" TEXT NOT NULL,
    "OperatingMode" TEXT NOT NULL,
    "UserMode" TEXT NOT NULL,
    "CrStep" INTEGER NOT NULL,
    "LimitsFilenameId" TEXT NOT NULL,
    "ProductRefrigerantProductId" INTEGER NOT NULL,
    "ProductRefrigerantRefrigerantCode" TEXT NOT NULL,
    "ProductRefrigerantOperatingMode" TEXT NOT NULL,
    CONSTRAINT "FK_LimitsData_ProductRefrigerants_ProductId_RefrigerantCode_OperatingMode" FOREIGN KEY ("ProductId", "RefrigerantCode", "OperatingMode") REFERENCES "ProductRefrigerants" ("ProductId", "RefrigerantCode", "OperatingMode") ON DELETE CASCADE,
    CONSTRAINT "FK_LimitsData_ProductRefrigerants_ProductRefrigerantProductId_ProductRefrigerantRefrigerantCode_ProductRefrigerantOperatingMode" FOREIGN KEY ("ProductRefrigerantProductId", "ProductRefrigerantRefrigerantCode", "ProductRefrigerantOperatingMode") REFERENCES "ProductRefrigerants" ("ProductId", "RefrigerantCode", "OperatingMode") ON DELETE CASCADE
);


CREATE TABLE "LimitsRegions" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_LimitsRegions" PRIMARY KEY AUTOINCREMENT,
    "LimitsDataId" INTEGER NOT NULL,
    "TypeIdentifier" TEXT NOT NULL,
    "PointsJson" TEXT NOT NULL,
    CONSTRAINT "FK_LimitsRegions_LimitsData_LimitsDataId" FOREIGN KEY ("LimitsDataId") REFERENCES "LimitsData" ("Id") ON DELETE CASCADE
);


INSERT INTO "CRProductInformation" ("Id", "AvailableCapacitySteps")
VALUES ('2cylstd', '100');

INSERT INTO "CRProductInformation" ("Id", "AvailableCapacitySteps")
VALUES ('2cyltandemstd', '50;100');

INSERT INTO "CRProductInformation" ("Id", "AvailableCapacitySteps")
VALUES ('4cylstd', '50;100');

INSERT INTO "CRProductInformation" ("Id", "AvailableCapacitySteps")
VALUES ('4cyltandemstd', '25;50;75;100');

INSERT INTO "CRProductInformation" ("Id", "AvailableCapacitySteps")
VALUES ('6cylstd', '33;66;100');

INSERT INTO "CRProductInformation" ("Id", "AvailableCapacitySteps")
VALUES ('6cyltandemstd', '17;33;50;66;83;100');

INSERT INTO "CRProductInformation" ("Id", "AvailableCapacitySteps")
VALUES ('8cylstd', '50;75;100');

INSERT INTO "CRProductInformation" ("Id", "AvailableCapacitySteps")
VALUES ('CSH', '25;50;75;100');

INSERT INTO "CRProductInformation" ("Id", "AvailableCapacitySteps")
VALUES ('CSK', '25;50;75;100');

INSERT INTO "CRProductInformation" ("Id", "AvailableCapacitySteps")
VALUES ('CSM', '100');

INSERT INTO "CRProductInformation" ("Id", "AvailableCapacitySteps")
VALUES ('CSU', '100');

INSERT INTO "CRProductInformation" ("Id", "AvailableCapacitySteps")
VALUES ('CSW', '25;50;75;100');



INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('1', 'POE', 'Y', 'Polyolester', 'BSE32');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('10', 'POE', 'Y', 'Polyolester', 'BSE170L');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('1000', 'MOAB', NULL, 'Mineral Alkylbenzol Mixture', 'B5.2');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('11', 'POE', 'Y', 'Polyolester', 'BSE170');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('2', 'POE', 'Y', 'Polyolester', 'BSE35K');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('20', 'PAG', 'Z', 'Polyalkylenglykol', 'BSG68K');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('21', 'PAG', 'Z', 'Polyalkylenglykol', 'B-PAG220');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('3', 'POE', 'Y', 'Polyolester', 'BSE55');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('30', 'PAO', 'P', 'Polyalphaolefin', 'SHC226E');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('31', 'PAO', 'P', 'Polyalphaolefin', 'SHC230');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('4', 'POE', 'K', 'Polyolester', 'BSE60K');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('40', 'PVE', 'V', 'Polyvinylether', 'BVC32');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('5', 'POE', 'Y', 'Polyolester', 'BSE85K');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('50', 'CE', NULL, 'Komplexester', 'B150SH');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('51', 'CE', NULL, 'Komplexester', 'B320SH');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('52', 'CE', NULL, 'Komplexester', 'B320SX');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('6', 'POE', 'K', 'Polyolester', 'BSE85K');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('60', 'AB', NULL, 'Alkylbenzol', 'B100');

INSERT INTO "Oils" ("Id", "Abbreviation", "CompressorSuffix", "Description", "Name")
VALUES ('70', 'MO', NULL, 'Mineral', 'Reniso KC68');



INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (1, 'VELVORA', 'STANDARD', '1', 'R134a', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (2, 'VELVORA', 'STANDARD', '1', 'R404A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (3, 'VELVORA', 'STANDARD', '1', 'R407A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (4, 'VELVORA', 'STANDARD', '1', 'R407C', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (5, 'VELVORA', 'STANDARD', '1', 'R407F', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (6, 'VELVORA', 'STANDARD', '1', 'R410A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (7, 'VELVORA', 'STANDARD', '1', 'R448A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (8, 'VELVORA', 'STANDARD', '1', 'R449A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (9, 'VELVORA', 'STANDARD', '1', 'R450A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (10, 'VELVORA', 'STANDARD', '1', 'R454C', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (11, 'VELVORA', 'STANDARD', '1', 'R455A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (12, 'VELVORA', 'STANDARD', '1', 'R507A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (13, 'VELVORA', 'STANDARD', '1', 'R513A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (14, 'VELVORA', 'STANDARD', '1', 'R515B', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (15, 'VELVORA', 'STANDARD', '1', 'R1234yf', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (16, 'VELVORA', 'STANDARD', '1', 'R1234ze', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (17, 'VELVORA', 'STANDARD', '1', 'R1234ze(E)', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (18, 'VELVORA', 'Optional', '3', 'R134a', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (19, 'VELVORA', 'Optional', '3', 'R404A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (20, 'VELVORA', 'Optional', '3', 'R407A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (21, 'VELVORA', 'Optional', '3', 'R407C', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (22, 'VELVORA', 'Optional', '3', 'R407F', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (23, 'VELVORA', 'Optional', '3', 'R410A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (24, 'VELVORA', 'Optional', '3', 'R448A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (25, 'VELVORA', 'Optional', '3', 'R449A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (26, 'VELVORA', 'Optional', '3', 'R450A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (27, 'VELVORA', 'Optional', '3', 'R454C', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (28, 'VELVORA', 'Optional', '3', 'R455A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (29, 'VELVORA', 'Optional', '3', 'R507A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (30, 'VELVORA', 'Optional', '3', 'R513A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (31, 'VELVORA', 'Optional', '3', 'R515B', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (32, 'VELVORA', 'Optional', '3', 'R1234yf', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (33, 'VELVORA', 'Optional', '3', 'R1234ze', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (34, 'VELVORA', 'Optional', '3', 'R1234ze(E)', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (35, 'VELVORA', 'Optional', '5', 'R134a', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (36, 'VELVORA', 'Optional', '5', 'R404A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (37, 'VELVORA', 'Optional', '5', 'R407A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (38, 'VELVORA', 'Optional', '5', 'R407C', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (39, 'VELVORA', 'Optional', '5', 'R407F', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (40, 'VELVORA', 'Optional', '5', 'R410A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (41, 'VELVORA', 'Optional', '5', 'R448A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (42, 'VELVORA', 'Optional', '5', 'R449A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (43, 'VELVORA', 'Optional', '5', 'R450A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (44, 'VELVORA', 'Optional', '5', 'R454C', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (45, 'VELVORA', 'Optional', '5', 'R455A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (46, 'VELVORA', 'Optional', '5', 'R507A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (47, 'VELVORA', 'Optional', '5', 'R513A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (48, 'VELVORA', 'Optional', '5', 'R515B', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (49, 'VELVORA', 'Optional', '5', 'R1234yf', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (50, 'VELVORA', 'Optional', '5', 'R1234ze', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (51, 'VELVORA', 'Optional', '5', 'R1234ze(E)', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (52, 'VELVORA', 'STANDARD', '20', 'R290', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (53, 'VELVORA', 'STANDARD', '20', 'R1270', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (54, 'VELVORA', 'STANDARD', '4', 'R744', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (55, 'VELVORA', 'Optional', '6', 'R744', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (56, 'VELVORA', 'Heatpump', '20', 'R744', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (57, 'VELVORA', 'STANDARD', '1000', 'R22', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (58, 'CS', 'STANDARD', '50', 'R22', 'HCS');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (59, 'CS', 'Reduced condensing temperature', '60', 'R22', 'HCS');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (60, 'CS', 'STANDARD', '11', 'R134a', 'HCS');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (61, 'CS', 'STANDARD', '11', 'R404A', 'HCS');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (62, 'CS', 'STANDARD', '11', 'R407A', 'HCS');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (63, 'CS', 'STANDARD', '11', 'R407F', 'HCS');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (64, 'CS', 'STANDARD', '11', 'R448A', 'HCS');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (65, 'CS', 'STANDARD', '11', 'R449A', 'HCS');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (66, 'CS', 'STANDARD', '11', 'R454C', 'HCS');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (67, 'CS', 'STANDARD', '11', 'R507A', 'HCS');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (68, 'CS', 'Chinese market', '52', 'R245fa', 'China');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (69, 'CS', 'STANDARD', '11', 'R134a', 'CSH.5');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (70, 'CS', 'STANDARD', '11', 'R404A', 'CSH.5');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (71, 'CS', 'STANDARD', '11', 'R407A', 'CSH.5');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (72, 'CS', 'STANDARD', '11', 'R407C', 'CSH.5');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (73, 'CS', 'STANDARD', '11', 'R407F', 'CSH.5');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (74, 'CS', 'STANDARD', '11', 'R450A', 'CSH.5');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (75, 'CS', 'STANDARD', '11', 'R507A', 'CSH.5');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (76, 'CS', 'STANDARD', '11', 'R513A', 'CSH.5');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (77, 'CS', 'STANDARD', '11', 'R515B', 'CSH.5');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (78, 'CS', 'STANDARD', '11', 'R1234yf', 'CSH.5');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (79, 'CS', 'STANDARD', '11', 'R1234ze(E)', 'CSH.5');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (80, 'CS', 'STANDARD', '10', 'R134a', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (81, 'CS', 'STANDARD', '10', 'R404A', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (82, 'CS', 'STANDARD', '10', 'R407A', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (83, 'CS', 'STANDARD', '10', 'R407C', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (84, 'CS', 'STANDARD', '10', 'R407F', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (85, 'CS', 'STANDARD', '10', 'R450A', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (86, 'CS', 'STANDARD', '10', 'R507A', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (87, 'CS', 'STANDARD', '10', 'R513A', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (88, 'CS', 'STANDARD', '10', 'R515B', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (89, 'CS', 'STANDARD', '10', 'R1234yf', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (90, 'CS', 'STANDARD', '10', 'R1234ze(E)', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (91, 'CS', 'Condensing temperature above 60C', '11', 'R134a', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (92, 'CS', 'Condensing temperature above 60C', '11', 'R404A', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (93, 'CS', 'Condensing temperature above 60C', '11', 'R407A', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (94, 'CS', 'Condensing temperature above 60C', '11', 'R407C', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (95, 'CS', 'Condensing temperature above 60C', '11', 'R407F', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (96, 'CS', 'Condensing temperature above 60C', '11', 'R450A', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (97, 'CS', 'Condensing temperature above 60C', '11', 'R507A', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (98, 'CS', 'Condensing temperature above 60C', '11', 'R513A', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (99, 'CS', 'Condensing temperature above 60C', '11', 'R515B', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (100, 'CS', 'Condensing temperature above 60C', '11', 'R1234yf', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (101, 'CS', 'Condensing temperature above 60C', '11', 'R1234ze(E)', 'CSH.6');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (102, 'CS', 'STANDARD', '51', 'R22', 'CSH.5');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (103, 'CS', 'STANDARD', '31', 'R290', 'CSHP');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (104, 'CS', 'STANDARD', '21', 'R290', 'CSPro');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (105, 'CS', 'STANDARD', '21', 'R600a', 'CSPro');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (106, 'CS', 'STANDARD', '21', 'R1270', 'CSPro');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (107, 'OS', 'STANDARD', '70', 'R717', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (108, 'OS', 'Optional', '30', 'R717', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (109, 'OS', 'STANDARD', '50', 'R22', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (110, 'OS', 'Optional', '60', 'R22', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (111, 'OS', 'STANDARD', '11', 'R134a', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (112, 'OS', 'STANDARD', '11', 'R404A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (113, 'OS', 'STANDARD', '11', 'R407A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (114, 'OS', 'STANDARD', '11', 'R407F', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (115, 'OS', 'STANDARD', '11', 'R507A', 'All');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (116, 'ESH', 'STANDARD', '40', 'R32', 'Orbit');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (117, 'ESH', 'STANDARD', '40', 'R410A', 'Orbit');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (118, 'ESH', 'STANDARD', '40', 'R452B', 'Orbit');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (119, 'ESH', 'STANDARD', '40', 'R454B', 'Orbit');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (120, 'ESH', 'STANDARD', '20', 'R290', 'OrbitPro');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (121, 'ESH', 'STANDARD', '2', 'R134a', 'ESH7');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (122, 'ESH', 'STANDARD', '2', 'R404A', 'ESH7');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (123, 'ESH', 'STANDARD', '2', 'R407C', 'ESH7');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (124, 'ESH', 'STANDARD', '2', 'R507A', 'ESH7');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (125, 'ESH', 'STANDARD', '1000', 'R22', 'ESH7');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (126, 'CS', 'STANDARD', '11', 'R1233zd(E)', 'CSH2T');

INSERT INTO "OilCompressorRelations" ("Id", "Module", "OilApplication", "OilId", "Refrigerant", "Series")
VALUES (127, 'CS', 'STANDARD', '11', 'R245fa', 'CSH2T');



CREATE INDEX "IX_CapacityRegulations_CRProductInformationId" ON "CapacityRegulations" ("CRProductInformationId");


CREATE INDEX "IX_Coefficients_AsyncMotorWithInverterId" ON "Coefficients" ("AsyncMotorWithInverterId");


CREATE INDEX "IX_Coefficients_CSLambdaFICoefficientId" ON "Coefficients" ("CSLambdaFICoefficientId");


CREATE INDEX "IX_Coefficients_CSPowerFICoefficientId" ON "Coefficients" ("CSPowerFICoefficientId");


CREATE INDEX "IX_Coefficients_CurrentCoefficientId" ON "Coefficients" ("CurrentCoefficientId");


CREATE INDEX "IX_Coefficients_LambdaCoefficientId" ON "Coefficients" ("LambdaCoefficientId");


CREATE INDEX "IX_Coefficients_LambdaCRFactorCoefficientId" ON "Coefficients" ("LambdaCRFactorCoefficientId");


CREATE INDEX "IX_Coefficients_LambdaFICoefficientId" ON "Coefficients" ("LambdaFICoefficientId");


CREATE INDEX "IX_Coefficients_LiEcoCoefficientId" ON "Coefficients" ("LiEcoCoefficientId");


CREATE INDEX "IX_Coefficients_OilCoolerCoefficientId" ON "Coefficients" ("OilCoolerCoefficientId");


CREATE INDEX "IX_Coefficients_PowerCRFactorCoefficientId" ON "Coefficients" ("PowerCRFactorCoefficientId");


CREATE INDEX "IX_Coefficients_PowerFICoefficientId" ON "Coefficients" ("PowerFICoefficientId");


CREATE INDEX "IX_Coefficients_PowerOilPumpCoefficientId" ON "Coefficients" ("PowerOilPumpCoefficientId");


CREATE INDEX "IX_Coefficients_SpecificPowerCoefficientId" ON "Coefficients" ("SpecificPowerCoefficientId");


CREATE INDEX "IX_Coefficients_SuperheatCoefficientId" ON "Coefficients" ("SuperheatCoefficientId");


CREATE INDEX "IX_Coefficients_TranscriticalMassFlowCoefficientId" ON "Coefficients" ("TranscriticalMassFlowCoefficientId");


CREATE INDEX "IX_Coefficients_TranscriticalPowerCoefficientId" ON "Coefficients" ("TranscriticalPowerCoefficientId");


CREATE INDEX "IX_CoefficientsMechanicalCRCoefficient_MechanicalCRCoefficientId_MechanicalCRCoefficientRefrigerant_MechanicalCRCoefficientCapacityRegulation" ON "CoefficientsMechanicalCRCoefficient" ("MechanicalCRCoefficientId", "MechanicalCRCoefficientRefrigerant", "MechanicalCRCoefficientCapacityRegulation");


CREATE INDEX "IX_CoefficientsOilVolumeFlowCoefficient_OilVolumeFlowCoefficientId_OilVolumeFlowCoefficientCapacityRegulation" ON "CoefficientsOilVolumeFlowCoefficient" ("OilVolumeFlowCoefficientId", "OilVolumeFlowCoefficientCapacityRegulation");


CREATE INDEX "IX_CoefficientsPowerCRCoefficient_PowerCRCoefficientId_PowerCRCoefficientCapacityRegulation" ON "CoefficientsPowerCRCoefficient" ("PowerCRCoefficientId", "PowerCRCoefficientCapacityRegulation");


CREATE INDEX "IX_EconomizerData_ProductId" ON "EconomizerData" ("ProductId");


CREATE INDEX "IX_LimitsData_ProductId_RefrigerantCode_OperatingMode" ON "LimitsData" ("ProductId", "RefrigerantCode", "OperatingMode");


CREATE INDEX "IX_LimitsData_ProductRefrigerantProductId_ProductRefrigerantRefrigerantCode_ProductRefrigerantOperatingMode" ON "LimitsData" ("ProductRefrigerantProductId", "ProductRefrigerantRefrigerantCode", "ProductRefrigerantOperatingMode");


CREATE INDEX "IX_LimitsRegions_LimitsDataId" ON "LimitsRegions" ("LimitsDataId");


CREATE INDEX "IX_OilCompressorRelations_OilId" ON "OilCompressorRelations" ("OilId");


CREATE INDEX "IX_ProductRefrigerants_CoefficientsId" ON "ProductRefrigerants" ("CoefficientsId");


CREATE INDEX "IX_ProductRefrigerants_RefrigerantCode" ON "ProductRefrigerants" ("RefrigerantCode");


CREATE INDEX "IX_Products_CapacityRegulationId" ON "Products" ("CapacityRegulationId");


CREATE UNIQUE INDEX "IX_Products_ProductName" ON "Products" ("ProductName");



