/* Stand-in for the native calculation library GalriRio.dll: the record layouts of its entry
   points, matching the C# records of 007_BelraNex
   (BelraNex/Records): struct records field by field in sequential layout, buffer records as
   the fields ToData writes / FromData reads, in that order. */
#ifndef GALRIRIO_RECORDS_H
#define GALRIRIO_RECORDS_H
#include <stdint.h>

typedef uint16_t *BSTR;

typedef struct BNP_Standard_Input
{
    BSTR i_NPath;
    BSTR i_Typ;
    int32_t i_CC;
    int32_t i_Freq;
} BNP_Standard_Input;

typedef struct BNP_Standard_Output
{
    int32_t result;
    int32_t o_Number;
    int32_t o_Design;
    int32_t o_OpVolt;
    float o_Factor;
    BSTR o_MC;
    BSTR o_VR;
} BNP_Standard_Output;

typedef struct BNP_Alt_Input
{
    BSTR i_NPath;
    BSTR i_Typ;
    BSTR i_LastTyp;
    int32_t i_CC;
    int32_t i_Freq;
    int32_t i_Number;
    int32_t i_Design;
    int32_t i_OpVolt;
} BNP_Alt_Input;

typedef struct BNP_Alt_Output
{
    int32_t result;
    int32_t o_Number;
    int32_t o_Design;
    int32_t o_OpVolt;
} BNP_Alt_Output;

typedef struct BNP_Motor_Input
{
    BSTR i_NPath;
    BSTR i_Typ;
    int32_t i_CC;
    int32_t i_Freq;
    int32_t i_OpVolt;
} BNP_Motor_Input;

typedef struct BNP_Motor_Output
{
    int32_t result;
    int32_t o_Net;
    int32_t o_Design;
    int32_t o_OpVolt;
} BNP_Motor_Output;

typedef struct BNP_Motors_Input
{
    BSTR i_NPath;
    BSTR i_Typ;
    int32_t i_CC;
    int32_t i_Freq;
} BNP_Motors_Input;

typedef struct BNP_Motors_OutputData
{
    int32_t Number;
    int32_t Design;
    int32_t OpVolt;
    char Motorcode[128];
} BNP_Motors_OutputData;

typedef struct BNP_Motors_Output
{
    int32_t result;
    int32_t o_Std;
    int32_t n_o_Data;
    BNP_Motors_OutputData o_Data[16];
} BNP_Motors_Output;

typedef struct BNP_Sup_Input
{
    BSTR i_NPath;
    BSTR i_Typ;
    int32_t i_CC;
    int32_t i_Number;
    int32_t i_Design;
    int32_t i_OpVolt;
} BNP_Sup_Input;

typedef struct BNP_Sup_Output
{
    int32_t result;
    int32_t o_Number;
    int32_t o_Design;
    int32_t o_OpVolt;
    BSTR o_MC;
    BSTR o_VR;
} BNP_Sup_Output;

typedef struct BNP_TechData_Input
{
    BSTR i_NPath;
    BSTR i_Typ;
    int32_t i_CC;
    int32_t i_Number;
    int32_t i_Design;
    int32_t i_OpVolt;
} BNP_TechData_Input;

typedef struct BNP_TechData_Output
{
    int32_t result;
    BSTR o_MC;
    BSTR o_VR;
    int32_t o_WR;
    int32_t o_Mult;
    float o_WC;
    float o_SCy;
    float o_SCyy;
    float o_MCC;
    float o_RLA14;
    float o_RLA15;
} BNP_TechData_Output;

typedef struct BNP_TechDataS_Input
{
    BSTR i_NPath;
    BSTR i_Typ;
    int32_t i_CC;
    int32_t i_Number;
    int32_t i_Design;
    int32_t i_OpVolt;
} BNP_TechDataS_Input;

typedef struct BNP_TechDataS_Output
{
    int32_t result;
    BSTR o_MC;
    BSTR o_VR;
    int32_t o_WR;
    int32_t o_Mult;
    BSTR o_WC;
    BSTR o_SCy;
    BSTR o_SCyy;
    BSTR o_MCC;
    BSTR o_RLA14;
    BSTR o_RLA15;
} BNP_TechDataS_Output;

typedef struct BNP_Voltage_Input
{
    int32_t i_CC;
    int32_t i_Freq;
    int32_t i_Modul;
} BNP_Voltage_Input;

typedef struct BNP_Voltage_Output
{
    int32_t result;
    int32_t o_TVoltAry[64];
} BNP_Voltage_Output;

typedef struct CS_Design_Input
{
    BSTR i_RPath;
    BSTR i_NPath;
    int32_t i_Flags;
    int32_t i_Serie;
    BSTR i_Typ;
    int32_t i_CC;
    BSTR i_Ref;
    double i_Q;
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    int32_t i_TM;
    double i_TLC;
    int32_t i_TOC;
    double i_TOL;
    double i_TN;
    int32_t i_NET;
    int32_t i_DS;
    int32_t i_OV;
    int32_t i_FI;
    int32_t i_FCV;
    int32_t i_FCOF;
    int32_t i_OP;
    float i_CR;
    int32_t i_IsUL;
} CS_Design_Input;

typedef struct CS_Design_Output
{
    int32_t result;
    BSTR o_T1;
    BSTR o_T2;
    int32_t o_OP1;
    int32_t o_OP2;
    float o_CR1;
    float o_CR2;
    double o_Q1;
    double o_Q2;
    double o_Qmin1;
    double o_Qmin2;
    double o_Qmax1;
    double o_Qmax2;
    double o_QU1;
    double o_QU2;
    double o_QN1;
    double o_QN2;
    double o_QC1;
    double o_QC2;
    double o_QH1;
    double o_QH2;
    double output_1;
    double output_2;
    double o_I1;
    double o_I2;
    double o_COS1;
    double o_COS2;
    double o_E1;
    double o_E2;
    double o_EN1;
    double o_EN2;
    double o_VG1;
    double o_VG2;
    double o_M1;
    double o_M2;
    double o_ME1;
    double o_ME2;
    double o_QS1;
    double o_QS2;
    double o_TE1;
    double o_TE2;
    double o_PE1;
    double o_PE2;
    double o_TL1;
    double o_TL2;
    double o_TH1;
    double o_TH2;
    double o_QA1;
    double o_QA2;
    double o_VOL1;
    double o_VOL2;
    double o_TOL1;
    double o_TOL2;
    double o_TJ1;
    double o_TJ2;
    double o_PJ1;
    double o_PJ2;
    int32_t o_Hint1;
    int32_t o_Hint2;
    int32_t o_Hint3;
    BSTR o_Err;
} CS_Design_Output;

typedef struct CS_TechData_Input
{
    int32_t i_Flags;
    int32_t i_CC;
    int32_t i_Serie;
    BSTR i_Typ;
    int32_t i_Net;
} CS_TechData_Input;

typedef struct CS_TechData_Output
{
    int32_t result;
    int32_t o_Mult;
    float o_PC;
} CS_TechData_Output;

typedef struct VELVORA_Design_Input
{
    BSTR i_RPath;
    BSTR i_NPath;
    int32_t i_Flags;
    int32_t i_Serie;
    int32_t i_Method;
    BSTR i_Typ;
    int32_t i_CC;
    BSTR i_Ref;
    double i_Q;
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    double i_TN;
    int32_t i_NET;
    int32_t i_DS;
    int32_t i_OV;
    int32_t i_FI;
    int32_t i_FCF;
    int32_t i_FCV;
    int32_t i_FCOF;
    int32_t i_FCMV;
    int32_t i_OP;
    float i_CR;
    int32_t i_IsUL;
} VELVORA_Design_Input;

typedef struct VELVORA_Design_Output
{
    int32_t result;
    BSTR o_T1;
    BSTR o_T2;
    int32_t o_OP1;
    int32_t o_OP2;
    int32_t o_FCF1;
    int32_t o_FCF2;
    double o_FCFmin1;
    double o_FCFmin2;
    double o_FCFmax1;
    double o_FCFmax2;
    double o_Q1;
    double o_Q2;
    double o_Qmin1;
    double o_Qmin2;
    double o_Qmax1;
    double o_Qmax2;
    double o_QU1;
    double o_QU2;
    double o_QN1;
    double o_QN2;
    double o_QC1;
    double o_QC2;
    double o_QH1;
    double o_QH2;
    double output_1;
    double output_2;
    double o_I1;
    double o_I2;
    double o_COS1;
    double o_COS2;
    double o_E1;
    double o_E2;
    double o_EN1;
    double o_EN2;
    double o_VG1;
    double o_VG2;
    double o_M1;
    double o_M2;
    double o_TH1;
    double o_TH2;
    double o_PC1;
    double o_PC2;
    int32_t o_Hint1;
    int32_t o_Hint2;
    BSTR o_Err;
} VELVORA_Design_Output;

typedef struct VELVORA_Design_Input_Native
{
    BSTR i_RPath;
    BSTR i_NPath;
    int32_t i_Flags;
    int32_t i_Serie;
    int32_t i_Method;
    BSTR i_Typ;
    int32_t i_CC;
    BSTR i_Ref;
    double i_Q;
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    double i_TN;
    int32_t i_NET;
    int32_t i_DS;
    int32_t i_OV;
    int32_t i_FI;
    int32_t i_FCF;
    int32_t i_FCV;
    int32_t i_FCOF;
    int32_t i_FCMV;
    int32_t i_OP;
    float i_CR;
} VELVORA_Design_Input_Native;

typedef struct VELVORA_Design_Output_Native
{
    int32_t result;
    BSTR o_T1;
    BSTR o_T2;
    int32_t o_OP1;
    int32_t o_OP2;
    int32_t o_FCF1;
    int32_t o_FCF2;
    double o_FCFmin1;
    double o_FCFmin2;
    double o_FCFmax1;
    double o_FCFmax2;
    double o_Q1;
    double o_Q2;
    double o_Qmin1;
    double o_Qmin2;
    double o_Qmax1;
    double o_Qmax2;
    double o_QU1;
    double o_QU2;
    double o_QN1;
    double o_QN2;
    double o_QC1;
    double o_QC2;
    double o_QH1;
    double o_QH2;
    double output_1;
    double output_2;
    double o_I1;
    double o_I2;
    double o_COS1;
    double o_COS2;
    double o_E1;
    double o_E2;
    double o_EN1;
    double o_EN2;
    double o_VG1;
    double o_VG2;
    double o_M1;
    double o_M2;
    double o_TH1;
    double o_TH2;
    double o_PC1;
    double o_PC2;
    int32_t o_Hint1;
    int32_t o_Hint2;
    BSTR o_Err;
} VELVORA_Design_Output_Native;

typedef struct VELVORA_TechData_Input
{
    int32_t i_CC;
    BSTR i_Typ;
    int32_t i_Net;
} VELVORA_TechData_Input;

typedef struct VELVORA_TechData_Output
{
    int32_t result;
    int32_t o_Mult;
    float o_PC;
} VELVORA_TechData_Output;

typedef struct VELVORA_CRSteps_Input
{
    int32_t i_Flags;
    int32_t i_Serie;
    BSTR i_Typ;
    int32_t i_CC;
    int32_t i_Net;
    int32_t i_OP;
} VELVORA_CRSteps_Input;

typedef struct VELVORA_CRSteps_Output
{
    int32_t result;
    int32_t n_o_CRSteps;
    int32_t o_CRSteps[16];
} VELVORA_CRSteps_Output;

typedef struct ESC_Design_Input
{
    BSTR i_RPath;
    BSTR i_NPath;
    int32_t i_Flags;
    int32_t i_Serie;
    BSTR i_Typ;
    int32_t i_CC;
    BSTR i_Ref;
    double i_Q;
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    int32_t i_TM;
    double i_TLC;
    double i_TN;
    int32_t i_NET;
    int32_t i_DS;
    int32_t i_OV;
    int32_t i_FI;
    double i_FCF;
    int32_t i_FCV;
    int32_t i_FCOF;
    int32_t i_FCMV;
    int32_t i_OP;
    float i_CR;
} ESC_Design_Input;

typedef struct ESC_Design_Output
{
    int32_t result;
    BSTR o_T1;
    BSTR o_T2;
    int32_t o_FCF1;
    int32_t o_FCF2;
    int32_t o_FCFmin1;
    int32_t o_FCFmin2;
    int32_t o_FCFmax1;
    int32_t o_FCFmax2;
    double o_Q1;
    double o_Q2;
    double o_Qmin1;
    double o_Qmin2;
    double o_Qmax1;
    double o_Qmax2;
    double o_QU1;
    double o_QU2;
    double o_QN1;
    double o_QN2;
    double o_QC1;
    double o_QC2;
    double o_QH1;
    double o_QH2;
    double o_P1;
    double o_P2;
    double o_I1;
    double o_I2;
    double o_COS1;
    double o_COS2;
    double o_E1;
    double o_E2;
    double o_EN1;
    double o_EN2;
    double o_VG1;
    double o_VG2;
    double o_M1;
    double o_M2;
    double o_ME1;
    double o_ME2;
    double o_QS1;
    double o_QS2;
    double o_TE1;
    double o_TE2;
    double o_PE1;
    double o_PE2;
    double o_TL1;
    double o_TL2;
    double o_TH1;
    double o_TH2;
    int32_t o_Hint1;
    int32_t o_Hint2;
    BSTR o_Err;
} ESC_Design_Output;

typedef struct ESC_TechData_Input
{
    int32_t i_CC;
    int32_t i_Serie;
    BSTR i_Typ;
    int32_t i_Net;
} ESC_TechData_Input;

typedef struct ESC_TechData_Output
{
    int32_t result;
    int32_t o_Mult;
    float o_PC;
} ESC_TechData_Output;

typedef struct SHK_Design_Input
{
    BSTR i_RPath;
    BSTR i_NPath;
    int32_t i_Flags;
    int32_t i_Serie;
    BSTR i_Typ;
    int32_t i_CC;
    BSTR i_Ref;
    double i_Q;
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    int32_t i_TM;
    double i_TLC;
    double i_TN;
    int32_t i_NET;
    int32_t i_DS;
    int32_t i_OV;
    int32_t i_FI;
    double i_FCF;
    int32_t i_FCV;
    int32_t i_FCOF;
    int32_t i_FCMV;
    int32_t i_OP;
    float i_CR;
} SHK_Design_Input;

typedef struct SHK_Design_Output
{
    int32_t result;
    BSTR o_T1;
    BSTR o_T2;
    int32_t o_OP1;
    int32_t o_OP2;
    int32_t o_FCF1;
    int32_t o_FCF2;
    int32_t o_FCFmin1;
    int32_t o_FCFmin2;
    int32_t o_FCFmax1;
    int32_t o_FCFmax2;
    double o_Q1;
    double o_Q2;
    double o_Qmin1;
    double o_Qmin2;
    double o_Qmax1;
    double o_Qmax2;
    double o_QU1;
    double o_QU2;
    double o_QN1;
    double o_QN2;
    double o_QC1;
    double o_QC2;
    double o_QH1;
    double o_QH2;
    double o_P1;
    double o_P2;
    double o_I1;
    double o_I2;
    double o_COS1;
    double o_COS2;
    double o_E1;
    double o_E2;
    double o_EN1;
    double o_EN2;
    double o_VG1;
    double o_VG2;
    double o_VH1;
    double o_VH2;
    double o_ME1;
    double o_ME2;
    double o_MH1;
    double o_MH2;
    double o_ML1;
    double o_ML2;
    double o_QS1;
    double o_QS2;
    double o_TI1;
    double o_TI2;
    double o_PI1;
    double o_PI2;
    double o_DT1;
    double o_DT2;
    double o_TL1;
    double o_TL2;
    double o_TH1;
    double o_TH2;
    int32_t o_Hint1;
    int32_t o_Hint2;
    BSTR o_Err;
} SHK_Design_Output;

typedef struct SHK_TechData_Input
{
    int32_t i_CC;
    BSTR i_Typ;
    int32_t i_Net;
} SHK_TechData_Input;

typedef struct SHK_TechData_Output
{
    int32_t result;
    int32_t o_Mult;
    float o_PC;
} SHK_TechData_Output;

typedef struct HS_Design_Input
{
    BSTR i_RPath;
    BSTR i_NPath;
    int32_t i_Flags;
    int32_t i_Serie;
    BSTR i_Typ;
    int32_t i_CC;
    BSTR i_Ref;
    double i_Q;
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    int32_t i_TM;
    double i_TLC;
    int32_t i_TOC;
    double i_TOL;
    double i_TN;
    int32_t i_NET;
    int32_t i_DS;
    int32_t i_OV;
    int32_t i_FI;
    int32_t i_FCV;
    int32_t i_FCOF;
    int32_t i_OP;
    float i_CR;
} HS_Design_Input;

typedef struct HS_Design_Output
{
    int32_t result;
    BSTR o_T1;
    BSTR o_T2;
    int32_t o_OP1;
    int32_t o_OP2;
    float o_CR1;
    float o_CR2;
    double o_Q1;
    double o_Q2;
    double o_Qmin1;
    double o_Qmin2;
    double o_Qmax1;
    double o_Qmax2;
    double o_QU1;
    double o_QU2;
    double o_QN1;
    double o_QN2;
    double o_QC1;
    double o_QC2;
    double o_QH1;
    double o_QH2;
    double o_P1;
    double o_P2;
    double o_I1;
    double o_I2;
    double o_COS1;
    double o_COS2;
    double o_E1;
    double o_E2;
    double o_EN1;
    double o_EN2;
    double o_VG1;
    double o_VG2;
    double o_M1;
    double o_M2;
    double o_ME1;
    double o_ME2;
    double o_QS1;
    double o_QS2;
    double o_TE1;
    double o_TE2;
    double o_PE1;
    double o_PE2;
    double o_TL1;
    double o_TL2;
    double o_TH1;
    double o_TH2;
    double o_QA1;
    double o_QA2;
    double o_VOL1;
    double o_VOL2;
    double o_TOL1;
    double o_TOL2;
    double o_TJ1;
    double o_TJ2;
    double o_PJ1;
    double o_PJ2;
    int32_t o_Hint1;
    int32_t o_Hint2;
    int32_t o_Hint3;
    BSTR o_Err;
} HS_Design_Output;

typedef struct HS_TechData_Input
{
    int32_t i_Flags;
    int32_t i_CC;
    int32_t i_Serie;
    BSTR i_Typ;
    int32_t i_Net;
} HS_TechData_Input;

typedef struct HS_TechData_Output
{
    int32_t result;
    int32_t o_Mult;
    float o_PC;
} HS_TechData_Output;

typedef struct OS_Design_Input
{
    BSTR i_RPath;
    BSTR i_NPath;
    int32_t i_Flags;
    int32_t i_Serie;
    BSTR i_Typ;
    int32_t i_CC;
    BSTR i_Ref;
    double i_Q;
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    int32_t i_TM;
    double i_TLC;
    int32_t i_TOC;
    double i_TOL;
    double i_TN;
    int32_t i_NET;
    int32_t i_DS;
    int32_t i_OV;
    int32_t i_FI;
    int32_t i_FCV;
    int32_t i_FCOF;
    int32_t i_OP;
    float i_CR;
} OS_Design_Input;

typedef struct OS_Design_Output
{
    int32_t result;
    BSTR o_T1;
    BSTR o_T2;
    int32_t o_OP1;
    int32_t o_OP2;
    double o_Q1;
    double o_Q2;
    double o_QU1;
    double o_QU2;
    double o_QN1;
    double o_QN2;
    double o_QC1;
    double o_QC2;
    double o_QH1;
    double o_QH2;
    double o_P1;
    double o_P2;
    double o_E1;
    double o_E2;
    double o_EN1;
    double o_EN2;
    double o_VG1;
    double o_VG2;
    double o_M1;
    double o_M2;
    double o_ME1;
    double o_ME2;
    double o_MT1;
    double o_MT2;
    double o_QS1;
    double o_QS2;
    double o_TE1;
    double o_TE2;
    double o_PE1;
    double o_PE2;
    double o_TL1;
    double o_TL2;
    double o_TH1;
    double o_TH2;
    double o_THC1;
    double o_THC2;
    double o_QA1;
    double o_QA2;
    double o_VOL1;
    double o_VOL2;
    double o_TOL1;
    double o_TOL2;
    double o_TJ1;
    double o_TJ2;
    double o_PJ1;
    double o_PJ2;
    int32_t o_Hint1;
    int32_t o_Hint2;
    BSTR o_Err;
} OS_Design_Output;

typedef struct OS_TechData_Input
{
    int32_t i_Flags;
    int32_t i_CC;
    int32_t i_Serie;
    BSTR i_Typ;
    int32_t i_Net;
} OS_TechData_Input;

typedef struct OS_TechData_Output
{
    int32_t result;
    int32_t o_Mult;
    float o_PC;
} OS_TechData_Output;

typedef struct OHF_Design_Input
{
    BSTR i_RPath;
    BSTR i_NPath;
    int32_t i_Flags;
    int32_t i_Serie;
    BSTR i_Typ;
    int32_t i_CC;
    BSTR i_Ref;
    double i_Q;
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    double i_TN;
    int32_t i_NET;
    int32_t i_OV;
    int32_t i_OP;
} OHF_Design_Input;

typedef struct OHF_Design_Output
{
    int32_t result;
    BSTR o_T1;
    BSTR o_T2;
    double o_Q1;
    double o_Q2;
    double o_QU1;
    double o_QU2;
    double o_QN1;
    double o_QN2;
    double o_QC1;
    double o_QC2;
    double o_QH1;
    double o_QH2;
    double o_P1;
    double o_P2;
    double o_CV1;
    double o_CV2;
    double o_E1;
    double o_E2;
    double o_EN1;
    double o_EN2;
    double o_VG1;
    double o_VG2;
    double o_M1;
    double o_M2;
    double o_TH1;
    double o_TH2;
    int32_t o_Hint1;
    int32_t o_Hint2;
    BSTR o_Err;
} OHF_Design_Output;

typedef struct OHK_Design_Input
{
    BSTR i_RPath;
    BSTR i_NPath;
    int32_t i_Flags;
    int32_t i_Serie;
    BSTR i_Typ;
    int32_t i_CC;
    BSTR i_Ref;
    double i_Q;
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    double i_TN;
    int32_t i_NET;
    int32_t i_OV;
    int32_t i_OP;
} OHK_Design_Input;

typedef struct OHK_Design_Output
{
    int32_t result;
    BSTR o_T1;
    BSTR o_T2;
    int32_t o_OP1;
    int32_t o_OP2;
    double o_Q1;
    double o_Q2;
    double o_QU1;
    double o_QU2;
    double o_QN1;
    double o_QN2;
    double o_QC1;
    double o_QC2;
    double o_QH1;
    double o_QH2;
    double o_P1;
    double o_P2;
    double o_E1;
    double o_E2;
    double o_EN1;
    double o_EN2;
    double o_VG1;
    double o_VG2;
    double o_M1;
    double o_M2;
    double o_MP1;
    double o_MP2;
    double o_MT1;
    double o_MT2;
    double o_SP1;
    double o_SP2;
    double o_TH1;
    double o_TH2;
    int32_t o_Hint1;
    int32_t o_Hint2;
    BSTR o_Err;
} OHK_Design_Output;

typedef struct LH_Design_Input
{
    BSTR i_RPath;
    BSTR i_NPath;
    int32_t i_Flags;
    int32_t i_Serie;
    int32_t i_Method;
    BSTR i_Typ;
    int32_t i_CC;
    BSTR i_Ref;
    double i_Q;
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    int32_t i_TM;
    double i_TLC;
    double i_TN;
    int32_t i_NET;
    int32_t i_DS;
    int32_t i_OV;
    int32_t i_FI;
    int32_t i_FCF;
    int32_t i_FCV;
    int32_t i_FCOF;
    int32_t i_FCMV;
    int32_t i_OP;
    float i_CR;
} LH_Design_Input;

typedef struct LH_Design_OutputData
{
    char o_Typ[128];
    int32_t o_Op;
    int32_t o_Net;
    int32_t o_DS;
    int32_t o_OV;
    char o_MC[128];
    char o_VR[128];
    double o_Q;
    double o_Qmin;
    double o_Qmax;
    double o_QU;
    double o_QC;
    double o_P;
    double o_I;
    double o_PF;
    double o_M;
    double o_TC;
    double o_DT;
    double o_DTU;
    int32_t o_FCF;
    int32_t o_FCFmin;
    int32_t o_FCFmax;
} LH_Design_OutputData;

typedef struct LH_Design_Output
{
    int32_t result;
    int32_t n_o_Data;
    LH_Design_OutputData o_Data[16];
    int32_t o_Hint1;
    int32_t o_Hint2;
    int32_t o_Hint3;
    char o_Err[128];
} LH_Design_Output;

typedef struct LLSH_Design_Input
{
    BSTR i_RPath;
    BSTR i_NPath;
    int32_t i_Flags;
    int32_t i_Serie;
    int32_t i_Method;
    BSTR i_Typ;
    int32_t i_CC;
    BSTR i_Ref;
    double i_Q;
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    int32_t i_TM;
    double i_TLC;
    double i_TN;
    int32_t i_NET;
    int32_t i_DS;
    int32_t i_OV;
    int32_t i_OP;
} LLSH_Design_Input;

typedef struct LLSH_Design_OutputData
{
    char o_Typ[128];
    int32_t o_Op;
    int32_t o_Net;
    int32_t o_DS;
    int32_t o_OV;
    char o_MC[128];
    char o_VR[128];
    double o_Q;
    double o_QU;
    double o_P;
    double o_I;
    double o_MH;
    double o_ML;
    double o_TC;
    double o_DT;
    double o_DTU;
} LLSH_Design_OutputData;

typedef struct LLSH_Design_Output
{
    int32_t result;
    int32_t n_o_Data;
    LLSH_Design_OutputData o_Data[16];
    int32_t o_Hint1;
    int32_t o_Hint2;
    char o_Err[128];
} LLSH_Design_Output;

typedef struct LWV_Design_Input
{
    BSTR i_RPath;
    int32_t i_Flags;
    BSTR i_Ref;
    BSTR i_Typ;
    double i_QC;
    double i_TC;
    double i_TWE;
    double i_TWA;
    double i_Fouling;
    int32_t i_Pass;
} LWV_Design_Input;

typedef struct LWV_Design_OutputData
{
    char o_Typ[128];
    int32_t o_Pass;
    double o_QC;
    double o_TC;
    double o_TWA;
    double o_VI;
    double o_WI;
    double o_DP;
} LWV_Design_OutputData;

typedef struct LWV_Design_Output
{
    int32_t result;
    int32_t n_o_Data;
    LWV_Design_OutputData o_Data[16];
    char o_Err[128];
} LWV_Design_Output;

typedef struct LWV_CapacityCheck_Input
{
    BSTR i_RPath;
    int32_t i_Flags;
    BSTR i_Ref;
    BSTR i_Typ;
    double i_TC;
    double i_TWE;
    double i_TWA;
} LWV_CapacityCheck_Input;

typedef struct LWV_CapacityCheck_Output
{
    int32_t result;
    double o_QWmax;
} LWV_CapacityCheck_Output;

typedef struct LWV_VolflowCheck_Input
{
    int32_t i_Flags;
    BSTR i_Typ;
    double i_QC;
    double i_TWE;
    double i_TWA;
} LWV_VolflowCheck_Input;

typedef struct LWV_VolflowCheck_Output
{
    int32_t result;
    double o_Vmax;
    double o_Volmin;
    double o_Volmax;
} LWV_VolflowCheck_Output;

typedef struct RECEIV_Design_Input
{
    BSTR i_RPath;
    int32_t i_Flags;
    BSTR i_Ref;
    double i_Q;
    double i_T0;
    double i_TC;
    double i_TL;
    double i_Fill;
} RECEIV_Design_Input;

typedef struct RECEIV_Design_OutputData
{
    char o_Typ[128];
    double o_Vol;
    double o_Charge;
    double o_Fill;
} RECEIV_Design_OutputData;

typedef struct RECEIV_Design_Output
{
    int32_t result;
    int32_t n_o_Data;
    RECEIV_Design_OutputData o_Data[16];
    char o_Err[128];
} RECEIV_Design_Output;

typedef struct PACC_PCPDesign_Input
{
    BSTR i_RPath;
    int32_t i_Flags;
    BSTR i_Ref;
    BSTR i_Typ;
    double i_Q;
    double i_T0;
    double i_TC;
} PACC_PCPDesign_Input;

typedef struct PACC_PCPDesign_Output
{
    int32_t result;
    BSTR o_Typ;
    double o_Q;
    double o_P;
    double o_DP;
    BSTR o_Err;
} PACC_PCPDesign_Output;

typedef struct SACC_CPDesign_Input
{
    BSTR i_RPath;
    int32_t i_Flags;
    BSTR i_Ref;
    BSTR i_Typ;
    double i_Q;
    double i_T0;
    double i_TC;
} SACC_CPDesign_Input;

typedef struct SACC_CPDesign_Output
{
    int32_t result;
    BSTR o_Typ;
    double o_Q;
    double o_P;
    double o_DP;
    BSTR o_Err;
} SACC_CPDesign_Output;

typedef struct SACC_OCADesign_Input_TTyp
{
    char i_Typ[128];
    int32_t i_NTyp;
    double i_QOL;
    double i_OV;
    double i_TOL;
} SACC_OCADesign_Input_TTyp;

typedef struct SACC_OCADesign_Input
{
    int32_t i_Flags;
    int32_t i_Com;
    char i_TCTyp[10][128];
    SACC_OCADesign_Input_TTyp i_TTyp[10];
} SACC_OCADesign_Input;

typedef struct SACC_OCADesign_Output_Data
{
    int32_t o_Err;
    char o_Typ[128];
    int32_t o_NTyp;
    double o_QOL;
    double o_QOD;
    double o_OV;
    double o_OVD;
    double o_TOilout;
    double o_TWO;
    double o_DP;
    double o_DPwater;
    double o_VI;
    double o_Vwatermin;
    double o_Vwatermax;
    int32_t o_Pass;
} SACC_OCADesign_Output_Data;

typedef struct SACC_OCADesign_Output
{
    int32_t result;
    int32_t o_Total;
    int32_t n_o_TData;
    SACC_OCADesign_Output_Data o_TData[16];
} SACC_OCADesign_Output;

typedef struct SACC_OCWDesign_Input_TTyp
{
    char i_Typ[128];
    int32_t i_NTyp;
    double i_QOL;
    double i_OV;
    double i_TOL;
} SACC_OCWDesign_Input_TTyp;

typedef struct SACC_OCWDesign_Input
{
    int32_t i_Flags;
    int32_t i_Com;
    char i_TCTyp[10][128];
    SACC_OCWDesign_Input_TTyp i_TTyp[10];
} SACC_OCWDesign_Input;

typedef struct SACC_OCWDesign_Output_Data
{
    int32_t o_Err;
    char o_Typ[128];
    int32_t o_NTyp;
    double o_QOL;
    double o_QOD;
    double o_OV;
    double o_OVD;
    double o_TOilout;
    double o_TWO;
    double o_DP;
    double o_DPwater;
    double o_VI;
    double o_Vwatermin;
    double o_Vwatermax;
    int32_t o_Pass;
} SACC_OCWDesign_Output_Data;

typedef struct SACC_OCWDesign_Output
{
    int32_t result;
    int32_t o_Total;
    int32_t n_o_TData;
    SACC_OCWDesign_Output_Data o_TData[16];
} SACC_OCWDesign_Output;

typedef struct SACC_OSDesign_Input
{
    int32_t i_Flags;
    char i_Ref[128];
    char i_Typ[128];
    double i_T0;
    double i_TC;
    double i_M;
    double i_VOL;
} SACC_OSDesign_Input;

typedef struct SACC_OSDesign_Output
{
    int32_t result;
    BSTR o_Typ;
    double o_DP;
    double o_Eff;
    BSTR o_Err;
} SACC_OSDesign_Output;

typedef struct SACP_Design_Input
{
    char i_RPath[128];
    char i_NPath[128];
    int32_t i_Flags;
    int32_t i_CC;
    char i_Ref[128];
    char i_Typ[128];
    double i_Q;
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    double i_TAmb;
    int32_t i_NC;
    int32_t i_OV;
    int32_t i_Freq;
} SACP_Design_Input;

typedef struct SACP_Design_Output_CompressorConfig
{
    char i_Compressor[128];
    double i_MotorSize;
    double i_Speed;
    int32_t i_VSD;
} SACP_Design_Output_CompressorConfig;

typedef struct SACP_Design_Output_PerformanceData
{
    char o_Typ[128];
    double o_Q0;
    double o_QU;
    double o_QC;
    double o_QH;
    double o_QS;
    double o_QA;
    double o_PwR;
    double o_COPw;
    double o_MHD;
    double o_MND;
    double o_ME;
    double o_PE;
    double o_TE;
    double o_TL;
    double o_TCout;
    double o_THcool;
    double o_VOL;
    double o_TOL;
} SACP_Design_Output_PerformanceData;

typedef struct SACP_Design_Output_OilCoolerData
{
    char o_Type[128];
    double o_Capacity;
    double o_Load;
    double o_OilInletTemp;
    double o_OilOutletTemp;
    double o_OilVolumeFlow;
    double o_CoolantInletTemp;
    double o_CoolantOutletTemp;
    double o_CoolantVolumeFlow;
    double o_CoolantPressureDrop;
} SACP_Design_Output_OilCoolerData;

typedef struct SACP_Design_Output_OilSeparatorData
{
    char o_Typ[128];
    double o_Load;
    double o_OilVolume;
} SACP_Design_Output_OilSeparatorData;

typedef struct SACP_Design_Output_Data
{
    int32_t o_Error;
    char o_Err[128];
    int32_t o_Hint1;
    int32_t o_Hint2;
    int32_t o_Hint3;
    int32_t o_NumCompressor;
    int32_t n_o_CompressorConfig;
    SACP_Design_Output_CompressorConfig o_CompressorConfig[16];
    SACP_Design_Output_PerformanceData o_PerformanceData;
    SACP_Design_Output_OilCoolerData o_OilCoolerData;
    SACP_Design_Output_OilSeparatorData o_OilSeparatorData;
} SACP_Design_Output_Data;

typedef struct SACP_Design_Output
{
    int32_t result;
    int32_t O_NResults;
    int32_t n_o_TData;
    SACP_Design_Output_Data o_TData[16];
} SACP_Design_Output;

typedef struct SACP_GetAcpDesignation_Input
{
    int32_t i_Flags;
    char i_Typ[128];
    int32_t i_NC;
    char i_Ref[128];
} SACP_GetAcpDesignation_Input;

typedef struct SACP_GetAcpDesignation_Output
{
    int32_t result;
    char o_AcpDesignation[128];
} SACP_GetAcpDesignation_Output;

typedef struct SACP_GetMotorList_Input
{
    char i_NPath[128];
    int32_t i_CC;
    char i_Typ[128];
    int32_t i_Freq;
} SACP_GetMotorList_Input;

typedef struct SACP_GetMotorList_Output
{
    int32_t result;
    int32_t n_o_MotorList;
    double o_MotorList[16];
} SACP_GetMotorList_Output;

typedef struct TE_TempPress_Input
{
    BSTR i_RPath;
    int32_t i_Flags;
    BSTR i_Ref;
    double i_T;
} TE_TempPress_Input;

typedef struct TE_TempPress_Output
{
    int32_t result;
    double o_P;
} TE_TempPress_Output;

typedef struct TE_TempRef_Input
{
    BSTR i_RPath;
    int32_t i_Flags;
    BSTR i_Ref;
    double i_T0;
    double i_TC;
    double i_TL;
} TE_TempRef_Input;

typedef struct TE_TempRef_Output
{
    int32_t result;
    double o_T0B;
    double o_T0D;
    double o_T0M;
    double o_TCB;
    double o_TCD;
    double o_TCM;
} TE_TempRef_Output;

typedef struct WBCFG_BubbleTemp_Input
{
    BSTR i_RPath;
    int32_t i_Flags;
    int32_t i_Module;
    BSTR i_Ref;
    double i_TC;
} WBCFG_BubbleTemp_Input;

typedef struct WBCFG_BubbleTemp_Output
{
    int32_t result;
    double o_TCB;
} WBCFG_BubbleTemp_Output;

typedef struct WBCFG_DewTemp_Input
{
    BSTR i_RPath;
    int32_t i_Flags;
    int32_t i_Module;
    BSTR i_Ref;
    double i_T0;
    double i_TC;
    double i_TL;
} WBCFG_DewTemp_Input;

typedef struct WBCFG_DewTemp_Output
{
    int32_t result;
    double o_T0D;
} WBCFG_DewTemp_Output;

typedef struct WBCFG_Interchange_Input
{
    BSTR i_RPath;
    int32_t i_Flags;
    int32_t i_Module;
    BSTR i_Ref;
    double i_T0;
    double i_TC;
    double i_TN;
    double i_T2;
    double i_TL1;
} WBCFG_Interchange_Input;

typedef struct WBCFG_Interchange_Output
{
    int32_t result;
    double o_TL2;
    int32_t o_Hint1;
    int32_t o_Hint2;
    BSTR o_Err;
} WBCFG_Interchange_Output;

typedef struct CO2CALC_Pressure2Temperature_Input
{
    int32_t i_Flags;
    double i_Pressure;
} CO2CALC_Pressure2Temperature_Input;

typedef struct CO2CALC_Pressure2Temperature_Output
{
    int32_t result;
    double o_Temperature;
} CO2CALC_Pressure2Temperature_Output;

typedef struct WBCFG_Package_Input
{
    char i_RPath[128];
    char i_NPath[128];
    int32_t i_Flags;
    int32_t i_Mode;
    int32_t i_Method;
    int32_t i_Modul;
    int32_t i_Serie;
    int32_t i_CC;
    int32_t i_NC;
    char i_TTyp[10][128];
    float i_Part[10];
    int32_t i_BCR[10];
    char i_Ref[128];
    double i_Q;
    int32_t i_Alt;
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    int32_t i_TM;
    double i_TLC;
    int32_t i_TOC;
    double i_TOL;
    double i_TN;
    double i_PDE;
    double i_PDC;
    int32_t i_Mot;
    int32_t i_Freq;
    int32_t i_OV;
    int32_t i_FI;
    int32_t i_FCF;
    int32_t i_FCV;
    int32_t i_FCOF;
    int32_t i_FCMV;
    int32_t i_OP;
    float i_SP;
} WBCFG_Package_Input;

typedef struct WBCFG_Package_Output_Data
{
    int32_t o_No;
    int32_t o_OPS;
    int32_t o_CR;
    int32_t o_FCF;
    int32_t o_FCFmin;
    int32_t o_FCFmax;
    double o_VG;
    double o_Part;
    double o_Q0;
    double o_Q;
    double o_Qmin;
    double o_Qmax;
    double o_QN;
    double o_QCS;
    double o_QHS;
    double o_QS;
    double o_P;
    double o_I;
    double o_COS;
    double o_E;
    double o_ENS;
    double o_Mot;
    double o_M;
    double o_MES;
    double o_TES;
    double o_PES;
    double o_TL;
    double o_THS;
    double o_QA;
    double o_VOL;
    double o_TOL;
    double o_THCS;
    double o_TJS;
    double o_PJS;
    char o_MCode[128];
    int32_t o_Net;
    int32_t o_DS;
    double o_WC;
    int32_t o_Hint1;
    int32_t o_Hint2;
} WBCFG_Package_Output_Data;

typedef struct WBCFG_Package_Output
{
    int32_t result;
    int32_t o_OP1;
    double o_Q0C;
    double o_QC;
    double o_QCR;
    double o_QCC;
    double o_QHC;
    double o_QSC;
    double o_PC;
    double o_EC;
    double o_IC;
    double o_WCC;
    double o_MC;
    double o_MEC;
    double o_QAC;
    double o_TEC;
    double o_THC;
    double o_VOLC;
    double o_TOLC;
    double o_THCC;
    int32_t n_o_TTyp;
    char o_TTyp[16][128];
    int32_t n_o_TData;
    WBCFG_Package_Output_Data o_TData[16];
    int32_t o_Hint1;
    int32_t o_Hint2;
    char o_Err[128];
} WBCFG_Package_Output;

typedef struct WBCFG_ScrollComb_Input
{
    int32_t i_Comb;
    int32_t i_NC;
    int32_t i_Serie;
    int32_t i_CC;
    char i_TTyp[10][128];
} WBCFG_ScrollComb_Input;

typedef struct WBCFG_ScrollComb_Output
{
    int32_t result;
    int32_t n_o_TScroll;
    char o_TScroll[16][128];
} WBCFG_ScrollComb_Output;

typedef struct WBPOLY_PolyCalc_Input
{
    BSTR i_RPath;
    BSTR i_NPath;
    int32_t i_Flags;
    int32_t i_Method;
    int32_t i_Modul;
    int32_t i_Serie;
    int32_t i_Set;
    BSTR i_Typ;
    int32_t i_CC;
    BSTR i_Ref;
    double i_TS;
    double i_TL;
    double i_TLC;
    int32_t i_TM;
    double i_TN;
    int32_t i_NET;
    int32_t i_DS;
    int32_t i_OV;
    int32_t i_FI;
    int32_t i_FCV;
    int32_t i_FCOF;
    int32_t i_FCMV;
    int32_t i_OP;
    float i_CR;
    int32_t i_FCF;
    float i_MS;
} WBPOLY_PolyCalc_Input;

typedef struct WBPOLY_PolyCalc_Output
{
    int32_t result;
    int32_t o_Spec;
    double o_T0min;
    double o_T0max;
    double o_TCmin;
    double o_TCmax;
    int32_t n_o_Coef1;
    double o_Coef1[16];
    int32_t n_o_Coef2;
    double o_Coef2[16];
    int32_t n_o_Coef3;
    double o_Coef3[16];
    int32_t n_o_Coef4;
    double o_Coef4[16];
} WBPOLY_PolyCalc_Output;

typedef struct WBSEER_SEERCoefficient_Input
{
    char i_RPath[128];
    char i_NPath[128];
    int32_t i_Flags;
    int32_t i_Modul;
    int32_t i_CC;
    char i_Ref[128];
    int32_t i_Serie;
    int32_t i_M;
    int32_t i_CH;
    double i_WFAry[4];
    double i_T0Ary[4];
    double i_TIAry[4];
    int32_t i_NC1;
    char i_TypAry1[4][128];
    int32_t i_NC2;
    char i_TypAry2[4][128];
    int32_t i_Alt;
    double i_DT;
    double i_TS;
    int32_t i_TM;
    double i_TLAry[4];
    double i_TLC;
    int32_t i_TME;
    double i_TLCE;
    int32_t i_TOC;
    double i_TOL;
    double i_TN;
    double i_PDE;
    double i_PDC;
    int32_t i_Freq;
    int32_t i_OV;
    int32_t i_FCF;
    int32_t i_FCV;
    int32_t i_FCOF;
    int32_t i_FCMV;
    int32_t i_OP;
    float i_SP;
} WBSEER_SEERCoefficient_Input;

typedef struct WBSEER_SEERCoefficient_Output_Data
{
    double O_T0;
    double O_TC;
    double O_CR;
    double O_Q0;
    double O_QU;
    double O_QC;
    double O_QH;
    double O_QS;
    double O_QA;
    double O_P;
    double O_I;
    double O_COS;
    double O_E;
    double O_M;
    double O_ME;
    double O_TE;
    double O_TH;
    double O_TLS;
    double O_VOL;
} WBSEER_SEERCoefficient_Output_Data;

typedef struct WBSEER_SEERCoefficient_Output
{
    int32_t result;
    double o_SEER;
    int32_t o_Hint1;
    int32_t o_Hint2;
    int32_t n_o_RTAry;
    double o_RTAry[16];
    int32_t n_o_MeanAryC;
    WBSEER_SEERCoefficient_Output_Data o_MeanAryC[16];
    int32_t n_o_MeanAryC1;
    WBSEER_SEERCoefficient_Output_Data o_MeanAryC1[16];
    int32_t n_o_MeanAryC2;
    WBSEER_SEERCoefficient_Output_Data o_MeanAryC2[16];
    int32_t rows_o_MeanAry1, cols_o_MeanAry1;
    WBSEER_SEERCoefficient_Output_Data o_MeanAry1[8][8];
    int32_t rows_o_MeanAry2, cols_o_MeanAry2;
    WBSEER_SEERCoefficient_Output_Data o_MeanAry2[8][8];
    int32_t rows_o_OpAry1, cols_o_OpAry1;
    WBSEER_SEERCoefficient_Output_Data o_OpAry1[8][8];
    int32_t rows_o_OpAry2, cols_o_OpAry2;
    WBSEER_SEERCoefficient_Output_Data o_OpAry2[8][8];
    char o_Err[128];
} WBSEER_SEERCoefficient_Output;

typedef struct WBSEER_SEERConstants_Input
{
    int32_t i_Flags;
    int32_t i_M;
    int32_t i_CH;
} WBSEER_SEERConstants_Input;

typedef struct WBSEER_SEERConstants_Output
{
    int32_t result;
    int32_t n_o_WFAry;
    double o_WFAry[16];
    int32_t n_o_T0Ary;
    double o_T0Ary[16];
    int32_t n_o_TIAry;
    double o_TIAry[16];
} WBSEER_SEERConstants_Output;

typedef struct WBSEPR_SEPRCoefficient_Input_QPArray
{
    double Q0;
    double PE;
} WBSEPR_SEPRCoefficient_Input_QPArray;

typedef struct WBSEPR_SEPRCoefficient_Input
{
    int32_t i_Flags;
    int32_t i_Op;
    double i_DF;
    WBSEPR_SEPRCoefficient_Input_QPArray i_QPArray[7];
} WBSEPR_SEPRCoefficient_Input;

typedef struct WBSEPR_SEPRCoefficient_Output
{
    int32_t result;
    double o_SEPR;
    double o_PA;
    double o_EA;
    double o_EB;
    double o_EC;
    double o_ED;
    double o_QRB;
    double o_QRC;
    double o_QRD;
} WBSEPR_SEPRCoefficient_Output;

typedef struct EFI_Design_Input_Data
{
    char i_CTyp[128];
    int32_t i_Modul;
    int32_t i_Net;
    int32_t i_OV;
    int32_t i_OP;
    int32_t i_FCF;
    int32_t i_FCFmin;
    int32_t i_FCFmax;
    double i_Pe;
    double i_Ie;
    double i_VG;
    double i_VH;
    double i_WC;
} EFI_Design_Input_Data;

typedef struct EFI_Design_Input
{
    char i_RPath[128];
    int32_t i_Flags;
    int32_t i_Mode;
    char i_Ref[128];
    double i_T0;
    double i_TC;
    double i_TS;
    double i_TL;
    int32_t i_TM;
    double i_TLC;
    double i_TN;
    int32_t i_EC;
    double i_Tamb;
    double i_Altitude;
    int32_t i_FCV;
    int32_t i_FCOF;
    char i_FITyp[128];
    EFI_Design_Input_Data i_Data;
} EFI_Design_Input;

typedef struct EFI_Design_Output
{
    int32_t result;
    BSTR o_FITyp;
    double o_Pe;
    double o_Ie;
    double o_Se;
    int32_t o_Hint1;
    int32_t o_Hint2;
    int32_t o_Hint3;
    BSTR o_Err;
} EFI_Design_Output;

typedef struct EFI_LimitRestriction_Input
{
    BSTR i_RPath;
    BSTR i_NPath;
    int32_t i_Flags;
    BSTR i_CTyp;
    int32_t i_CTypStyle;
    BSTR i_Ref;
    int32_t i_NET;
    int32_t i_OV;
    int32_t i_FCF;
    int32_t i_FCV;
    int32_t i_FCOF;
    int32_t i_OP;
    int32_t i_Modul;
    double i_Tamb;
    double i_Altitude;
    int32_t i_TM;
    double i_TLC;
    BSTR i_FITyp;
    float i_WC;
} EFI_LimitRestriction_Input;

typedef struct EFI_LimitRestriction_Output
{
    int32_t result;
    int32_t rows_o_Restr, cols_o_Restr;
    double o_Restr[8][8];
    int32_t o_HintLimit;
    int32_t o_Hint1;
    int32_t o_Hint2;
    char o_Err[128];
} EFI_LimitRestriction_Output;

typedef struct HeatRecovery_Design_Input_HX
{
    double i_Capacity;
    double i_FluidInTemperature;
    double i_FluidOutTemperature;
    double i_FluidSpecHeatCapacity;
    double i_MinPinchPoint;
} HeatRecovery_Design_Input_HX;

typedef struct HeatRecovery_Design_Input
{
    int32_t i_Flags;
    double i_RefrInTemperature;
    double i_RefrPressure;
    double i_RefrMassflow;
    double i_TotalCapacity;
    int32_t i_NoHX;
    HeatRecovery_Design_Input_HX i_Array[3];
} HeatRecovery_Design_Input;

typedef struct HeatRecovery_Design_Output_ThPoint
{
    double o_H1;
    double o_T1;
    double o_H2;
    double o_T2;
} HeatRecovery_Design_Output_ThPoint;

typedef struct HeatRecovery_Design_Output_HX
{
    double o_RefrOutTemperature;
    double o_FluidMassflow;
    double o_PinchPoint;
    double o_LogDeltaT;
    double o_DeltaT1;
    double o_DeltaT2;
    int32_t n_o_RefrThCurve;
    HeatRecovery_Design_Output_ThPoint o_RefrThCurve[16];
    int32_t n_o_FluidThCurve;
    HeatRecovery_Design_Output_ThPoint o_FluidThCurve[16];
} HeatRecovery_Design_Output_HX;

typedef struct HeatRecovery_Design_Output
{
    int32_t result;
    int32_t o_Err2;
    int32_t n_o_HXArray;
    HeatRecovery_Design_Output_HX o_HXArray[16];
} HeatRecovery_Design_Output;

typedef struct CO2CALC_CO2BoosterDesign_Input_Stage
{
    int32_t i_Enabled;
    double i_Q;
    double i_T0;
    double i_TN;
    double i_TS;
    int32_t i_NC;
    char i_Typ[128];
    int32_t i_FCF;
} CO2CALC_CO2BoosterDesign_Input_Stage;

typedef struct CO2CALC_CO2BoosterDesign_Input
{
    char i_RPath[128];
    char i_NPath[128];
    int32_t i_Flags;
    int32_t i_CC;
    int32_t i_Mode;
    double i_PHP;
    double i_PMP;
    double i_TGC;
    double i_TA;
    CO2CALC_CO2BoosterDesign_Input_Stage i_Stage[3];
} CO2CALC_CO2BoosterDesign_Input;

typedef struct CO2CALC_CO2Booster_CompData
{
    char Typ[128];
    char VR[128];
    double Part;
    double QC;
    double QU;
    double P;
    double I;
    double EN;
    double M;
    double VG;
    double TH;
    double TS;
    int32_t FCF;
    int32_t FCFmin;
    int32_t FCFmax;
    int32_t hint1;
    int32_t hint2;
    int32_t hint3;
} CO2CALC_CO2Booster_CompData;

typedef struct CO2CALC_CO2BoosterDesign_SP
{
    int32_t Nr1;
    int32_t Nr2;
    double P1;
    double H1;
    double T1;
    double P2;
    double H2;
    double T2;
    char Text[128];
} CO2CALC_CO2BoosterDesign_SP;

typedef struct CO2CALC_CO2Booster_OutData
{
    int32_t NC;
    double QC;
    double QU;
    double P;
    double I;
    double E;
    double M;
    double MEvap;
    double MCond;
    double MFG;
    double PC;
    double Part;
    double TH;
    double TS;
    int32_t n_CompData;
    CO2CALC_CO2Booster_CompData CompData[16];
    int32_t n_SP;
    CO2CALC_CO2BoosterDesign_SP SP[16];
} CO2CALC_CO2Booster_OutData;

typedef struct CO2CALC_CO2Booster_EjectorData
{
    char Typ[128];
    double EntrainmentRatio;
    double MotiveMassflow;
    double SuctionMassflow;
    double PressureLift;
    double Utilization;
} CO2CALC_CO2Booster_EjectorData;

typedef struct CO2CALC_CO2Booster_EjectorOutData
{
    int32_t NE;
    double EntrainmentRatio;
    double MotiveMassflow;
    double SuctionMassflow;
    double PressureLift;
    int32_t n_EjectorData;
    CO2CALC_CO2Booster_EjectorData EjectorData[16];
    int32_t n_SP;
    CO2CALC_CO2BoosterDesign_SP SP[16];
} CO2CALC_CO2Booster_EjectorOutData;

typedef struct CO2CALC_CO2BoosterDesign_Output
{
    int32_t result;
    int32_t o_Err2;
    char o_Err[128];
    double o_E;
    int32_t n_o_Data;
    CO2CALC_CO2Booster_OutData o_Data[16];
    CO2CALC_CO2Booster_EjectorOutData o_EjectorData;
} CO2CALC_CO2BoosterDesign_Output;

typedef struct CO2CALC_GustavLorentzen_Input
{
    char i_RPath[128];
    int32_t i_Flags;
    double i_T0;
    double i_TGC;
    double i_PHP;
    double i_Q;
} CO2CALC_GustavLorentzen_Input;

typedef struct CO2CALC_GustavLorentzen_Output
{
    int32_t result;
    double o_PHPopt;
    double o_COP;
    double o_P;
    double o_M;
    char o_Err[128];
} CO2CALC_GustavLorentzen_Output;

static void write_BNP_Motors_OutputData(writer *w, const BNP_Motors_OutputData *v)
{
    wr_i32(w, v->Number);
    wr_i32(w, v->Design);
    wr_i32(w, v->OpVolt);
    wr_str(w, v->Motorcode);
}

static void write_BNP_Motors_Output(writer *w, const BNP_Motors_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->o_Std);
    wr_i32(w, v->n_o_Data);
    for (int i = 0; i < v->n_o_Data; ++i) write_BNP_Motors_OutputData(w, &v->o_Data[i]);
}

static void write_VELVORA_CRSteps_Output(writer *w, const VELVORA_CRSteps_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->n_o_CRSteps);
    for (int i = 0; i < v->n_o_CRSteps; ++i) wr_i32(w, v->o_CRSteps[i]);
}

static void write_LH_Design_OutputData(writer *w, const LH_Design_OutputData *v)
{
    wr_str(w, v->o_Typ);
    wr_i32(w, v->o_Op);
    wr_i32(w, v->o_Net);
    wr_i32(w, v->o_DS);
    wr_i32(w, v->o_OV);
    wr_str(w, v->o_MC);
    wr_str(w, v->o_VR);
    wr_f64(w, v->o_Q);
    wr_f64(w, v->o_Qmin);
    wr_f64(w, v->o_Qmax);
    wr_f64(w, v->o_QU);
    wr_f64(w, v->o_QC);
    wr_f64(w, v->o_P);
    wr_f64(w, v->o_I);
    wr_f64(w, v->o_PF);
    wr_f64(w, v->o_M);
    wr_f64(w, v->o_TC);
    wr_f64(w, v->o_DT);
    wr_f64(w, v->o_DTU);
    wr_i32(w, v->o_FCF);
    wr_i32(w, v->o_FCFmin);
    wr_i32(w, v->o_FCFmax);
}

static void write_LH_Design_Output(writer *w, const LH_Design_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->n_o_Data);
    for (int i = 0; i < v->n_o_Data; ++i) write_LH_Design_OutputData(w, &v->o_Data[i]);
    wr_i32(w, v->o_Hint1);
    wr_i32(w, v->o_Hint2);
    wr_i32(w, v->o_Hint3);
    wr_str(w, v->o_Err);
}

static void write_LLSH_Design_OutputData(writer *w, const LLSH_Design_OutputData *v)
{
    wr_str(w, v->o_Typ);
    wr_i32(w, v->o_Op);
    wr_i32(w, v->o_Net);
    wr_i32(w, v->o_DS);
    wr_i32(w, v->o_OV);
    wr_str(w, v->o_MC);
    wr_str(w, v->o_VR);
    wr_f64(w, v->o_Q);
    wr_f64(w, v->o_QU);
    wr_f64(w, v->o_P);
    wr_f64(w, v->o_I);
    wr_f64(w, v->o_MH);
    wr_f64(w, v->o_ML);
    wr_f64(w, v->o_TC);
    wr_f64(w, v->o_DT);
    wr_f64(w, v->o_DTU);
}

static void write_LLSH_Design_Output(writer *w, const LLSH_Design_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->n_o_Data);
    for (int i = 0; i < v->n_o_Data; ++i) write_LLSH_Design_OutputData(w, &v->o_Data[i]);
    wr_i32(w, v->o_Hint1);
    wr_i32(w, v->o_Hint2);
    wr_str(w, v->o_Err);
}

static void write_LWV_Design_OutputData(writer *w, const LWV_Design_OutputData *v)
{
    wr_str(w, v->o_Typ);
    wr_i32(w, v->o_Pass);
    wr_f64(w, v->o_QC);
    wr_f64(w, v->o_TC);
    wr_f64(w, v->o_TWA);
    wr_f64(w, v->o_VI);
    wr_f64(w, v->o_WI);
    wr_f64(w, v->o_DP);
}

static void write_LWV_Design_Output(writer *w, const LWV_Design_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->n_o_Data);
    for (int i = 0; i < v->n_o_Data; ++i) write_LWV_Design_OutputData(w, &v->o_Data[i]);
    wr_str(w, v->o_Err);
}

static void write_RECEIV_Design_OutputData(writer *w, const RECEIV_Design_OutputData *v)
{
    wr_str(w, v->o_Typ);
    wr_f64(w, v->o_Vol);
    wr_f64(w, v->o_Charge);
    wr_f64(w, v->o_Fill);
}

static void write_RECEIV_Design_Output(writer *w, const RECEIV_Design_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->n_o_Data);
    for (int i = 0; i < v->n_o_Data; ++i) write_RECEIV_Design_OutputData(w, &v->o_Data[i]);
    wr_str(w, v->o_Err);
}

static void read_SACC_OCADesign_Input_TTyp(reader *r, SACC_OCADesign_Input_TTyp *v)
{
    rd_str(r, v->i_Typ, 128);
    v->i_NTyp = rd_i32(r);
    v->i_QOL = rd_f64(r);
    v->i_OV = rd_f64(r);
    v->i_TOL = rd_f64(r);
}

static void read_SACC_OCADesign_Input(reader *r, SACC_OCADesign_Input *v)
{
    v->i_Flags = rd_i32(r);
    v->i_Com = rd_i32(r);
    for (int i = 0; i < 10; ++i) rd_str(r, v->i_TCTyp[i], 128);
    for (int i = 0; i < 10; ++i) read_SACC_OCADesign_Input_TTyp(r, &v->i_TTyp[i]);
}

static void write_SACC_OCADesign_Output_Data(writer *w, const SACC_OCADesign_Output_Data *v)
{
    wr_i32(w, v->o_Err);
    wr_str(w, v->o_Typ);
    wr_i32(w, v->o_NTyp);
    wr_f64(w, v->o_QOL);
    wr_f64(w, v->o_QOD);
    wr_f64(w, v->o_OV);
    wr_f64(w, v->o_OVD);
    wr_f64(w, v->o_TOilout);
    wr_f64(w, v->o_TWO);
    wr_f64(w, v->o_DP);
    wr_f64(w, v->o_DPwater);
    wr_f64(w, v->o_VI);
    wr_f64(w, v->o_Vwatermin);
    wr_f64(w, v->o_Vwatermax);
    wr_i32(w, v->o_Pass);
}

static void write_SACC_OCADesign_Output(writer *w, const SACC_OCADesign_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->o_Total);
    wr_i32(w, v->n_o_TData);
    for (int i = 0; i < v->n_o_TData; ++i) write_SACC_OCADesign_Output_Data(w, &v->o_TData[i]);
}

static void read_SACC_OCWDesign_Input_TTyp(reader *r, SACC_OCWDesign_Input_TTyp *v)
{
    rd_str(r, v->i_Typ, 128);
    v->i_NTyp = rd_i32(r);
    v->i_QOL = rd_f64(r);
    v->i_OV = rd_f64(r);
    v->i_TOL = rd_f64(r);
}

static void read_SACC_OCWDesign_Input(reader *r, SACC_OCWDesign_Input *v)
{
    v->i_Flags = rd_i32(r);
    v->i_Com = rd_i32(r);
    for (int i = 0; i < 10; ++i) rd_str(r, v->i_TCTyp[i], 128);
    for (int i = 0; i < 10; ++i) read_SACC_OCWDesign_Input_TTyp(r, &v->i_TTyp[i]);
}

static void write_SACC_OCWDesign_Output_Data(writer *w, const SACC_OCWDesign_Output_Data *v)
{
    wr_i32(w, v->o_Err);
    wr_str(w, v->o_Typ);
    wr_i32(w, v->o_NTyp);
    wr_f64(w, v->o_QOL);
    wr_f64(w, v->o_QOD);
    wr_f64(w, v->o_OV);
    wr_f64(w, v->o_OVD);
    wr_f64(w, v->o_TOilout);
    wr_f64(w, v->o_TWO);
    wr_f64(w, v->o_DP);
    wr_f64(w, v->o_DPwater);
    wr_f64(w, v->o_VI);
    wr_f64(w, v->o_Vwatermin);
    wr_f64(w, v->o_Vwatermax);
    wr_i32(w, v->o_Pass);
}

static void write_SACC_OCWDesign_Output(writer *w, const SACC_OCWDesign_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->o_Total);
    wr_i32(w, v->n_o_TData);
    for (int i = 0; i < v->n_o_TData; ++i) write_SACC_OCWDesign_Output_Data(w, &v->o_TData[i]);
}

static void read_SACC_OSDesign_Input(reader *r, SACC_OSDesign_Input *v)
{
    v->i_Flags = rd_i32(r);
    rd_str(r, v->i_Ref, 128);
    rd_str(r, v->i_Typ, 128);
    v->i_T0 = rd_f64(r);
    v->i_TC = rd_f64(r);
    v->i_M = rd_f64(r);
    v->i_VOL = rd_f64(r);
}

static void read_SACP_Design_Input(reader *r, SACP_Design_Input *v)
{
    rd_str(r, v->i_RPath, 128);
    rd_str(r, v->i_NPath, 128);
    v->i_Flags = rd_i32(r);
    v->i_CC = rd_i32(r);
    rd_str(r, v->i_Ref, 128);
    rd_str(r, v->i_Typ, 128);
    v->i_Q = rd_f64(r);
    v->i_T0 = rd_f64(r);
    v->i_TC = rd_f64(r);
    v->i_TS = rd_f64(r);
    v->i_TL = rd_f64(r);
    v->i_TAmb = rd_f64(r);
    v->i_NC = rd_i32(r);
    v->i_OV = rd_i32(r);
    v->i_Freq = rd_i32(r);
}

static void write_SACP_Design_Output_CompressorConfig(writer *w, const SACP_Design_Output_CompressorConfig *v)
{
    wr_str(w, v->i_Compressor);
    wr_f64(w, v->i_MotorSize);
    wr_f64(w, v->i_Speed);
    wr_i32(w, v->i_VSD);
}

static void write_SACP_Design_Output_PerformanceData(writer *w, const SACP_Design_Output_PerformanceData *v)
{
    wr_str(w, v->o_Typ);
    wr_f64(w, v->o_Q0);
    wr_f64(w, v->o_QU);
    wr_f64(w, v->o_QC);
    wr_f64(w, v->o_QH);
    wr_f64(w, v->o_QS);
    wr_f64(w, v->o_QA);
    wr_f64(w, v->o_PwR);
    wr_f64(w, v->o_COPw);
    wr_f64(w, v->o_MHD);
    wr_f64(w, v->o_MND);
    wr_f64(w, v->o_ME);
    wr_f64(w, v->o_PE);
    wr_f64(w, v->o_TE);
    wr_f64(w, v->o_TL);
    wr_f64(w, v->o_TCout);
    wr_f64(w, v->o_THcool);
    wr_f64(w, v->o_VOL);
    wr_f64(w, v->o_TOL);
}

static void write_SACP_Design_Output_OilCoolerData(writer *w, const SACP_Design_Output_OilCoolerData *v)
{
    wr_str(w, v->o_Type);
    wr_f64(w, v->o_Capacity);
    wr_f64(w, v->o_Load);
    wr_f64(w, v->o_OilInletTemp);
    wr_f64(w, v->o_OilOutletTemp);
    wr_f64(w, v->o_OilVolumeFlow);
    wr_f64(w, v->o_CoolantInletTemp);
    wr_f64(w, v->o_CoolantOutletTemp);
    wr_f64(w, v->o_CoolantVolumeFlow);
    wr_f64(w, v->o_CoolantPressureDrop);
}

static void write_SACP_Design_Output_OilSeparatorData(writer *w, const SACP_Design_Output_OilSeparatorData *v)
{
    wr_str(w, v->o_Typ);
    wr_f64(w, v->o_Load);
    wr_f64(w, v->o_OilVolume);
}

static void write_SACP_Design_Output_Data(writer *w, const SACP_Design_Output_Data *v)
{
    wr_i32(w, v->o_Error);
    wr_str(w, v->o_Err);
    wr_i32(w, v->o_Hint1);
    wr_i32(w, v->o_Hint2);
    wr_i32(w, v->o_Hint3);
    wr_i32(w, v->o_NumCompressor);
    wr_i32(w, v->n_o_CompressorConfig);
    for (int i = 0; i < v->n_o_CompressorConfig; ++i) write_SACP_Design_Output_CompressorConfig(w, &v->o_CompressorConfig[i]);
    write_SACP_Design_Output_PerformanceData(w, &v->o_PerformanceData);
    write_SACP_Design_Output_OilCoolerData(w, &v->o_OilCoolerData);
    write_SACP_Design_Output_OilSeparatorData(w, &v->o_OilSeparatorData);
}

static void write_SACP_Design_Output(writer *w, const SACP_Design_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->O_NResults);
    wr_i32(w, v->n_o_TData);
    for (int i = 0; i < v->n_o_TData; ++i) write_SACP_Design_Output_Data(w, &v->o_TData[i]);
}

static void read_SACP_GetAcpDesignation_Input(reader *r, SACP_GetAcpDesignation_Input *v)
{
    v->i_Flags = rd_i32(r);
    rd_str(r, v->i_Typ, 128);
    v->i_NC = rd_i32(r);
    rd_str(r, v->i_Ref, 128);
}

static void write_SACP_GetAcpDesignation_Output(writer *w, const SACP_GetAcpDesignation_Output *v)
{
    wr_i32(w, v->result);
    wr_str(w, v->o_AcpDesignation);
}

static void read_SACP_GetMotorList_Input(reader *r, SACP_GetMotorList_Input *v)
{
    rd_str(r, v->i_NPath, 128);
    v->i_CC = rd_i32(r);
    rd_str(r, v->i_Typ, 128);
    v->i_Freq = rd_i32(r);
}

static void write_SACP_GetMotorList_Output(writer *w, const SACP_GetMotorList_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->n_o_MotorList);
    for (int i = 0; i < v->n_o_MotorList; ++i) wr_f64(w, v->o_MotorList[i]);
}

static void read_WBCFG_Package_Input(reader *r, WBCFG_Package_Input *v)
{
    rd_str(r, v->i_RPath, 128);
    rd_str(r, v->i_NPath, 128);
    v->i_Flags = rd_i32(r);
    v->i_Mode = rd_i32(r);
    v->i_Method = rd_i32(r);
    v->i_Modul = rd_i32(r);
    v->i_Serie = rd_i32(r);
    v->i_CC = rd_i32(r);
    v->i_NC = rd_i32(r);
    for (int i = 0; i < 10; ++i) rd_str(r, v->i_TTyp[i], 128);
    for (int i = 0; i < 10; ++i) v->i_Part[i] = rd_f32(r);
    for (int i = 0; i < 10; ++i) v->i_BCR[i] = rd_bool(r);
    rd_str(r, v->i_Ref, 128);
    v->i_Q = rd_f64(r);
    v->i_Alt = rd_i32(r);
    v->i_T0 = rd_f64(r);
    v->i_TC = rd_f64(r);
    v->i_TS = rd_f64(r);
    v->i_TL = rd_f64(r);
    v->i_TM = rd_i32(r);
    v->i_TLC = rd_f64(r);
    v->i_TOC = rd_i32(r);
    v->i_TOL = rd_f64(r);
    v->i_TN = rd_f64(r);
    v->i_PDE = rd_f64(r);
    v->i_PDC = rd_f64(r);
    v->i_Mot = rd_i32(r);
    v->i_Freq = rd_i32(r);
    v->i_OV = rd_i32(r);
    v->i_FI = rd_i32(r);
    v->i_FCF = rd_i32(r);
    v->i_FCV = rd_i32(r);
    v->i_FCOF = rd_i32(r);
    v->i_FCMV = rd_i32(r);
    v->i_OP = rd_i32(r);
    v->i_SP = rd_f32(r);
}

static void write_WBCFG_Package_Output_Data(writer *w, const WBCFG_Package_Output_Data *v)
{
    wr_i32(w, v->o_No);
    wr_i32(w, v->o_OPS);
    wr_i32(w, v->o_CR);
    wr_i32(w, v->o_FCF);
    wr_i32(w, v->o_FCFmin);
    wr_i32(w, v->o_FCFmax);
    wr_f64(w, v->o_VG);
    wr_f64(w, v->o_Part);
    wr_f64(w, v->o_Q0);
    wr_f64(w, v->o_Q);
    wr_f64(w, v->o_Qmin);
    wr_f64(w, v->o_Qmax);
    wr_f64(w, v->o_QN);
    wr_f64(w, v->o_QCS);
    wr_f64(w, v->o_QHS);
    wr_f64(w, v->o_QS);
    wr_f64(w, v->o_P);
    wr_f64(w, v->o_I);
    wr_f64(w, v->o_COS);
    wr_f64(w, v->o_E);
    wr_f64(w, v->o_ENS);
    wr_f64(w, v->o_Mot);
    wr_f64(w, v->o_M);
    wr_f64(w, v->o_MES);
    wr_f64(w, v->o_TES);
    wr_f64(w, v->o_PES);
    wr_f64(w, v->o_TL);
    wr_f64(w, v->o_THS);
    wr_f64(w, v->o_QA);
    wr_f64(w, v->o_VOL);
    wr_f64(w, v->o_TOL);
    wr_f64(w, v->o_THCS);
    wr_f64(w, v->o_TJS);
    wr_f64(w, v->o_PJS);
    wr_str(w, v->o_MCode);
    wr_i32(w, v->o_Net);
    wr_i32(w, v->o_DS);
    wr_f64(w, v->o_WC);
    wr_i32(w, v->o_Hint1);
    wr_i32(w, v->o_Hint2);
}

static void write_WBCFG_Package_Output(writer *w, const WBCFG_Package_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->o_OP1);
    wr_f64(w, v->o_Q0C);
    wr_f64(w, v->o_QC);
    wr_f64(w, v->o_QCR);
    wr_f64(w, v->o_QCC);
    wr_f64(w, v->o_QHC);
    wr_f64(w, v->o_QSC);
    wr_f64(w, v->o_PC);
    wr_f64(w, v->o_EC);
    wr_f64(w, v->o_IC);
    wr_f64(w, v->o_WCC);
    wr_f64(w, v->o_MC);
    wr_f64(w, v->o_MEC);
    wr_f64(w, v->o_QAC);
    wr_f64(w, v->o_TEC);
    wr_f64(w, v->o_THC);
    wr_f64(w, v->o_VOLC);
    wr_f64(w, v->o_TOLC);
    wr_f64(w, v->o_THCC);
    wr_i32(w, v->n_o_TTyp);
    for (int i = 0; i < v->n_o_TTyp; ++i) wr_str(w, v->o_TTyp[i]);
    wr_i32(w, v->n_o_TData);
    for (int i = 0; i < v->n_o_TData; ++i) write_WBCFG_Package_Output_Data(w, &v->o_TData[i]);
    wr_i32(w, v->o_Hint1);
    wr_i32(w, v->o_Hint2);
    wr_str(w, v->o_Err);
}

static void read_WBCFG_ScrollComb_Input(reader *r, WBCFG_ScrollComb_Input *v)
{
    v->i_Comb = rd_i32(r);
    v->i_NC = rd_i32(r);
    v->i_Serie = rd_i32(r);
    v->i_CC = rd_i32(r);
    for (int i = 0; i < 10; ++i) rd_str(r, v->i_TTyp[i], 128);
}

static void write_WBCFG_ScrollComb_Output(writer *w, const WBCFG_ScrollComb_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->n_o_TScroll);
    for (int i = 0; i < v->n_o_TScroll; ++i) wr_str(w, v->o_TScroll[i]);
}

static void write_WBPOLY_PolyCalc_Output(writer *w, const WBPOLY_PolyCalc_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->o_Spec);
    wr_f64(w, v->o_T0min);
    wr_f64(w, v->o_T0max);
    wr_f64(w, v->o_TCmin);
    wr_f64(w, v->o_TCmax);
    wr_i32(w, v->n_o_Coef1);
    for (int i = 0; i < v->n_o_Coef1; ++i) wr_f64(w, v->o_Coef1[i]);
    wr_i32(w, v->n_o_Coef2);
    for (int i = 0; i < v->n_o_Coef2; ++i) wr_f64(w, v->o_Coef2[i]);
    wr_i32(w, v->n_o_Coef3);
    for (int i = 0; i < v->n_o_Coef3; ++i) wr_f64(w, v->o_Coef3[i]);
    wr_i32(w, v->n_o_Coef4);
    for (int i = 0; i < v->n_o_Coef4; ++i) wr_f64(w, v->o_Coef4[i]);
}

static void read_WBSEER_SEERCoefficient_Input(reader *r, WBSEER_SEERCoefficient_Input *v)
{
    rd_str(r, v->i_RPath, 128);
    rd_str(r, v->i_NPath, 128);
    v->i_Flags = rd_i32(r);
    v->i_Modul = rd_i32(r);
    v->i_CC = rd_i32(r);
    rd_str(r, v->i_Ref, 128);
    v->i_Serie = rd_i32(r);
    v->i_M = rd_i32(r);
    v->i_CH = rd_i32(r);
    for (int i = 0; i < 4; ++i) v->i_WFAry[i] = rd_f64(r);
    for (int i = 0; i < 4; ++i) v->i_T0Ary[i] = rd_f64(r);
    for (int i = 0; i < 4; ++i) v->i_TIAry[i] = rd_f64(r);
    v->i_NC1 = rd_i32(r);
    for (int i = 0; i < 4; ++i) rd_str(r, v->i_TypAry1[i], 128);
    v->i_NC2 = rd_i32(r);
    for (int i = 0; i < 4; ++i) rd_str(r, v->i_TypAry2[i], 128);
    v->i_Alt = rd_i32(r);
    v->i_DT = rd_f64(r);
    v->i_TS = rd_f64(r);
    v->i_TM = rd_i32(r);
    for (int i = 0; i < 4; ++i) v->i_TLAry[i] = rd_f64(r);
    v->i_TLC = rd_f64(r);
    v->i_TME = rd_i32(r);
    v->i_TLCE = rd_f64(r);
    v->i_TOC = rd_i32(r);
    v->i_TOL = rd_f64(r);
    v->i_TN = rd_f64(r);
    v->i_PDE = rd_f64(r);
    v->i_PDC = rd_f64(r);
    v->i_Freq = rd_i32(r);
    v->i_OV = rd_i32(r);
    v->i_FCF = rd_i32(r);
    v->i_FCV = rd_i32(r);
    v->i_FCOF = rd_i32(r);
    v->i_FCMV = rd_i32(r);
    v->i_OP = rd_i32(r);
    v->i_SP = rd_f32(r);
}

static void write_WBSEER_SEERCoefficient_Output_Data(writer *w, const WBSEER_SEERCoefficient_Output_Data *v)
{
    wr_f64(w, v->O_T0);
    wr_f64(w, v->O_TC);
    wr_f64(w, v->O_CR);
    wr_f64(w, v->O_Q0);
    wr_f64(w, v->O_QU);
    wr_f64(w, v->O_QC);
    wr_f64(w, v->O_QH);
    wr_f64(w, v->O_QS);
    wr_f64(w, v->O_QA);
    wr_f64(w, v->O_P);
    wr_f64(w, v->O_I);
    wr_f64(w, v->O_COS);
    wr_f64(w, v->O_E);
    wr_f64(w, v->O_M);
    wr_f64(w, v->O_ME);
    wr_f64(w, v->O_TE);
    wr_f64(w, v->O_TH);
    wr_f64(w, v->O_TLS);
    wr_f64(w, v->O_VOL);
}

static void write_WBSEER_SEERCoefficient_Output(writer *w, const WBSEER_SEERCoefficient_Output *v)
{
    wr_i32(w, v->result);
    wr_f64(w, v->o_SEER);
    wr_i32(w, v->o_Hint1);
    wr_i32(w, v->o_Hint2);
    wr_i32(w, v->n_o_RTAry);
    for (int i = 0; i < v->n_o_RTAry; ++i) wr_f64(w, v->o_RTAry[i]);
    wr_i32(w, v->n_o_MeanAryC);
    for (int i = 0; i < v->n_o_MeanAryC; ++i) write_WBSEER_SEERCoefficient_Output_Data(w, &v->o_MeanAryC[i]);
    wr_i32(w, v->n_o_MeanAryC1);
    for (int i = 0; i < v->n_o_MeanAryC1; ++i) write_WBSEER_SEERCoefficient_Output_Data(w, &v->o_MeanAryC1[i]);
    wr_i32(w, v->n_o_MeanAryC2);
    for (int i = 0; i < v->n_o_MeanAryC2; ++i) write_WBSEER_SEERCoefficient_Output_Data(w, &v->o_MeanAryC2[i]);
    wr_i32(w, v->rows_o_MeanAry1); wr_i32(w, v->cols_o_MeanAry1);
    for (int i = 0; i < v->rows_o_MeanAry1; ++i) for (int j = 0; j < v->cols_o_MeanAry1; ++j) write_WBSEER_SEERCoefficient_Output_Data(w, &v->o_MeanAry1[i][j]);
    wr_i32(w, v->rows_o_MeanAry2); wr_i32(w, v->cols_o_MeanAry2);
    for (int i = 0; i < v->rows_o_MeanAry2; ++i) for (int j = 0; j < v->cols_o_MeanAry2; ++j) write_WBSEER_SEERCoefficient_Output_Data(w, &v->o_MeanAry2[i][j]);
    wr_i32(w, v->rows_o_OpAry1); wr_i32(w, v->cols_o_OpAry1);
    for (int i = 0; i < v->rows_o_OpAry1; ++i) for (int j = 0; j < v->cols_o_OpAry1; ++j) write_WBSEER_SEERCoefficient_Output_Data(w, &v->o_OpAry1[i][j]);
    wr_i32(w, v->rows_o_OpAry2); wr_i32(w, v->cols_o_OpAry2);
    for (int i = 0; i < v->rows_o_OpAry2; ++i) for (int j = 0; j < v->cols_o_OpAry2; ++j) write_WBSEER_SEERCoefficient_Output_Data(w, &v->o_OpAry2[i][j]);
    wr_str(w, v->o_Err);
}

static void write_WBSEER_SEERConstants_Output(writer *w, const WBSEER_SEERConstants_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->n_o_WFAry);
    for (int i = 0; i < v->n_o_WFAry; ++i) wr_f64(w, v->o_WFAry[i]);
    wr_i32(w, v->n_o_T0Ary);
    for (int i = 0; i < v->n_o_T0Ary; ++i) wr_f64(w, v->o_T0Ary[i]);
    wr_i32(w, v->n_o_TIAry);
    for (int i = 0; i < v->n_o_TIAry; ++i) wr_f64(w, v->o_TIAry[i]);
}

static void read_WBSEPR_SEPRCoefficient_Input_QPArray(reader *r, WBSEPR_SEPRCoefficient_Input_QPArray *v)
{
    v->Q0 = rd_f64(r);
    v->PE = rd_f64(r);
}

static void read_WBSEPR_SEPRCoefficient_Input(reader *r, WBSEPR_SEPRCoefficient_Input *v)
{
    v->i_Flags = rd_i32(r);
    v->i_Op = rd_i32(r);
    v->i_DF = rd_f64(r);
    for (int i = 0; i < 7; ++i) read_WBSEPR_SEPRCoefficient_Input_QPArray(r, &v->i_QPArray[i]);
}

static void read_EFI_Design_Input_Data(reader *r, EFI_Design_Input_Data *v)
{
    rd_str(r, v->i_CTyp, 128);
    v->i_Modul = rd_i32(r);
    v->i_Net = rd_i32(r);
    v->i_OV = rd_i32(r);
    v->i_OP = rd_i32(r);
    v->i_FCF = rd_i32(r);
    v->i_FCFmin = rd_i32(r);
    v->i_FCFmax = rd_i32(r);
    v->i_Pe = rd_f64(r);
    v->i_Ie = rd_f64(r);
    v->i_VG = rd_f64(r);
    v->i_VH = rd_f64(r);
    v->i_WC = rd_f64(r);
}

static void read_EFI_Design_Input(reader *r, EFI_Design_Input *v)
{
    rd_str(r, v->i_RPath, 128);
    v->i_Flags = rd_i32(r);
    v->i_Mode = rd_i32(r);
    rd_str(r, v->i_Ref, 128);
    v->i_T0 = rd_f64(r);
    v->i_TC = rd_f64(r);
    v->i_TS = rd_f64(r);
    v->i_TL = rd_f64(r);
    v->i_TM = rd_i32(r);
    v->i_TLC = rd_f64(r);
    v->i_TN = rd_f64(r);
    v->i_EC = rd_i32(r);
    v->i_Tamb = rd_f64(r);
    v->i_Altitude = rd_f64(r);
    v->i_FCV = rd_i32(r);
    v->i_FCOF = rd_i32(r);
    rd_str(r, v->i_FITyp, 128);
    read_EFI_Design_Input_Data(r, &v->i_Data);
}

static void write_EFI_LimitRestriction_Output(writer *w, const EFI_LimitRestriction_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->rows_o_Restr); wr_i32(w, v->cols_o_Restr);
    for (int i = 0; i < v->rows_o_Restr; ++i) for (int j = 0; j < v->cols_o_Restr; ++j) wr_f64(w, v->o_Restr[i][j]);
    wr_i32(w, v->o_HintLimit);
    wr_i32(w, v->o_Hint1);
    wr_i32(w, v->o_Hint2);
    wr_str(w, v->o_Err);
}

static void read_HeatRecovery_Design_Input_HX(reader *r, HeatRecovery_Design_Input_HX *v)
{
    v->i_Capacity = rd_f64(r);
    v->i_FluidInTemperature = rd_f64(r);
    v->i_FluidOutTemperature = rd_f64(r);
    v->i_FluidSpecHeatCapacity = rd_f64(r);
    v->i_MinPinchPoint = rd_f64(r);
}

static void read_HeatRecovery_Design_Input(reader *r, HeatRecovery_Design_Input *v)
{
    v->i_Flags = rd_i32(r);
    v->i_RefrInTemperature = rd_f64(r);
    v->i_RefrPressure = rd_f64(r);
    v->i_RefrMassflow = rd_f64(r);
    v->i_TotalCapacity = rd_f64(r);
    v->i_NoHX = rd_i32(r);
    for (int i = 0; i < 3; ++i) read_HeatRecovery_Design_Input_HX(r, &v->i_Array[i]);
}

static void write_HeatRecovery_Design_Output_ThPoint(writer *w, const HeatRecovery_Design_Output_ThPoint *v)
{
    wr_f64(w, v->o_H1);
    wr_f64(w, v->o_T1);
    wr_f64(w, v->o_H2);
    wr_f64(w, v->o_T2);
}

static void write_HeatRecovery_Design_Output_HX(writer *w, const HeatRecovery_Design_Output_HX *v)
{
    wr_f64(w, v->o_RefrOutTemperature);
    wr_f64(w, v->o_FluidMassflow);
    wr_f64(w, v->o_PinchPoint);
    wr_f64(w, v->o_LogDeltaT);
    wr_f64(w, v->o_DeltaT1);
    wr_f64(w, v->o_DeltaT2);
    wr_i32(w, v->n_o_RefrThCurve);
    for (int i = 0; i < v->n_o_RefrThCurve; ++i) write_HeatRecovery_Design_Output_ThPoint(w, &v->o_RefrThCurve[i]);
    wr_i32(w, v->n_o_FluidThCurve);
    for (int i = 0; i < v->n_o_FluidThCurve; ++i) write_HeatRecovery_Design_Output_ThPoint(w, &v->o_FluidThCurve[i]);
}

static void write_HeatRecovery_Design_Output(writer *w, const HeatRecovery_Design_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->o_Err2);
    wr_i32(w, v->n_o_HXArray);
    for (int i = 0; i < v->n_o_HXArray; ++i) write_HeatRecovery_Design_Output_HX(w, &v->o_HXArray[i]);
}

static void read_CO2CALC_CO2BoosterDesign_Input_Stage(reader *r, CO2CALC_CO2BoosterDesign_Input_Stage *v)
{
    v->i_Enabled = rd_i32(r);
    v->i_Q = rd_f64(r);
    v->i_T0 = rd_f64(r);
    v->i_TN = rd_f64(r);
    v->i_TS = rd_f64(r);
    v->i_NC = rd_i32(r);
    rd_str(r, v->i_Typ, 128);
    v->i_FCF = rd_i32(r);
}

static void read_CO2CALC_CO2BoosterDesign_Input(reader *r, CO2CALC_CO2BoosterDesign_Input *v)
{
    rd_str(r, v->i_RPath, 128);
    rd_str(r, v->i_NPath, 128);
    v->i_Flags = rd_i32(r);
    v->i_CC = rd_i32(r);
    v->i_Mode = rd_i32(r);
    v->i_PHP = rd_f64(r);
    v->i_PMP = rd_f64(r);
    v->i_TGC = rd_f64(r);
    v->i_TA = rd_f64(r);
    for (int i = 0; i < 3; ++i) read_CO2CALC_CO2BoosterDesign_Input_Stage(r, &v->i_Stage[i]);
}

static void write_CO2CALC_CO2Booster_CompData(writer *w, const CO2CALC_CO2Booster_CompData *v)
{
    wr_str(w, v->Typ);
    wr_str(w, v->VR);
    wr_f64(w, v->Part);
    wr_f64(w, v->QC);
    wr_f64(w, v->QU);
    wr_f64(w, v->P);
    wr_f64(w, v->I);
    wr_f64(w, v->EN);
    wr_f64(w, v->M);
    wr_f64(w, v->VG);
    wr_f64(w, v->TH);
    wr_f64(w, v->TS);
    wr_i32(w, v->FCF);
    wr_i32(w, v->FCFmin);
    wr_i32(w, v->FCFmax);
    wr_i32(w, v->hint1);
    wr_i32(w, v->hint2);
    wr_i32(w, v->hint3);
}

static void write_CO2CALC_CO2BoosterDesign_SP(writer *w, const CO2CALC_CO2BoosterDesign_SP *v)
{
    wr_i32(w, v->Nr1);
    wr_i32(w, v->Nr2);
    wr_f64(w, v->P1);
    wr_f64(w, v->H1);
    wr_f64(w, v->T1);
    wr_f64(w, v->P2);
    wr_f64(w, v->H2);
    wr_f64(w, v->T2);
    wr_str(w, v->Text);
}

static void write_CO2CALC_CO2Booster_OutData(writer *w, const CO2CALC_CO2Booster_OutData *v)
{
    wr_i32(w, v->NC);
    wr_f64(w, v->QC);
    wr_f64(w, v->QU);
    wr_f64(w, v->P);
    wr_f64(w, v->I);
    wr_f64(w, v->E);
    wr_f64(w, v->M);
    wr_f64(w, v->MEvap);
    wr_f64(w, v->MCond);
    wr_f64(w, v->MFG);
    wr_f64(w, v->PC);
    wr_f64(w, v->Part);
    wr_f64(w, v->TH);
    wr_f64(w, v->TS);
    wr_i32(w, v->n_CompData);
    for (int i = 0; i < v->n_CompData; ++i) write_CO2CALC_CO2Booster_CompData(w, &v->CompData[i]);
    wr_i32(w, v->n_SP);
    for (int i = 0; i < v->n_SP; ++i) write_CO2CALC_CO2BoosterDesign_SP(w, &v->SP[i]);
}

static void write_CO2CALC_CO2Booster_EjectorData(writer *w, const CO2CALC_CO2Booster_EjectorData *v)
{
    wr_str(w, v->Typ);
    wr_f64(w, v->EntrainmentRatio);
    wr_f64(w, v->MotiveMassflow);
    wr_f64(w, v->SuctionMassflow);
    wr_f64(w, v->PressureLift);
    wr_f64(w, v->Utilization);
}

static void write_CO2CALC_CO2Booster_EjectorOutData(writer *w, const CO2CALC_CO2Booster_EjectorOutData *v)
{
    wr_i32(w, v->NE);
    wr_f64(w, v->EntrainmentRatio);
    wr_f64(w, v->MotiveMassflow);
    wr_f64(w, v->SuctionMassflow);
    wr_f64(w, v->PressureLift);
    wr_i32(w, v->n_EjectorData);
    for (int i = 0; i < v->n_EjectorData; ++i) write_CO2CALC_CO2Booster_EjectorData(w, &v->EjectorData[i]);
    wr_i32(w, v->n_SP);
    for (int i = 0; i < v->n_SP; ++i) write_CO2CALC_CO2BoosterDesign_SP(w, &v->SP[i]);
}

static void write_CO2CALC_CO2BoosterDesign_Output(writer *w, const CO2CALC_CO2BoosterDesign_Output *v)
{
    wr_i32(w, v->result);
    wr_i32(w, v->o_Err2);
    wr_str(w, v->o_Err);
    wr_f64(w, v->o_E);
    wr_i32(w, v->n_o_Data);
    for (int i = 0; i < v->n_o_Data; ++i) write_CO2CALC_CO2Booster_OutData(w, &v->o_Data[i]);
    write_CO2CALC_CO2Booster_EjectorOutData(w, &v->o_EjectorData);
}

static void read_CO2CALC_GustavLorentzen_Input(reader *r, CO2CALC_GustavLorentzen_Input *v)
{
    rd_str(r, v->i_RPath, 128);
    v->i_Flags = rd_i32(r);
    v->i_T0 = rd_f64(r);
    v->i_TGC = rd_f64(r);
    v->i_PHP = rd_f64(r);
    v->i_Q = rd_f64(r);
}

static void write_CO2CALC_GustavLorentzen_Output(writer *w, const CO2CALC_GustavLorentzen_Output *v)
{
    wr_i32(w, v->result);
    wr_f64(w, v->o_PHPopt);
    wr_f64(w, v->o_COP);
    wr_f64(w, v->o_P);
    wr_f64(w, v->o_M);
    wr_str(w, v->o_Err);
}

#endif
