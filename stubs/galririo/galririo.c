/*
 * Stand-in for the native calculation library GalriRio.dll behind 007's GalriRio class.
 *
 * Exports the entry points GalriRio declares. Struct calls read and fill the records in the
 * sequential layout of the C# records (strings as BSTRs); buffer calls parse the bytes ToData
 * writes and write the bytes FromData reads (galririo_records.h holds both layouts).
 *
 * Every output is computed from its input with plain formulas:
 *  - refrigerants: a two-point saturation curve ln p = A - B / T per refrigerant, a gas constant
 *    for the suction vapour and a glide for blends;
 *  - compressors: the types each design call knows (those of the engine's data set) with their
 *    displacement (from the type designation for other names), mass flow from displacement,
 *    suction density and a volumetric efficiency falling with the pressure ratio, capacity from
 *    mass flow and the enthalpy difference, power from the polytropic compression work; without
 *    a type (capacity mode) a design call selects the type that meets the requested capacity;
 *  - motors: size from the displacement, speed and power from the frequency, currents from
 *    power and voltage.
 */
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))
#define ERROR_BUFFER_OVERFLOW (-1000000000)

/* ---- byte buffers in the format of .NET's BinaryWriter / BinaryReader ---- */

typedef struct { const uint8_t *p; int len; int pos; } reader;
typedef struct { uint8_t *p; int cap; int len; } writer;

static void rd_bytes(reader *r, void *dst, int n)
{
    if (r->pos + n <= r->len) memcpy(dst, r->p + r->pos, n);
    else memset(dst, 0, n);
    r->pos += n;
}
static int32_t rd_i32(reader *r) { int32_t v; rd_bytes(r, &v, 4); return v; }
static double rd_f64(reader *r) { double v; rd_bytes(r, &v, 8); return v; }
static float rd_f32(reader *r) { float v; rd_bytes(r, &v, 4); return v; }
static int32_t rd_bool(reader *r) { uint8_t v; rd_bytes(r, &v, 1); return v != 0; }
static void rd_str(reader *r, char *dst, int cap)
{
    int n = 0, shift = 0;
    uint8_t b;
    do { rd_bytes(r, &b, 1); n |= (b & 0x7f) << shift; shift += 7; } while ((b & 0x80) && shift < 35);
    int keep = n < cap - 1 ? n : cap - 1;
    if (r->pos + keep <= r->len) memcpy(dst, r->p + r->pos, keep); else keep = 0;
    dst[keep] = 0;
    r->pos += n;
}

static void wr_bytes(writer *w, const void *src, int n)
{
    if (w->len + n <= w->cap) memcpy(w->p + w->len, src, n);
    w->len += n;
}
static void wr_i32(writer *w, int32_t v) { wr_bytes(w, &v, 4); }
static void wr_f64(writer *w, double v) { wr_bytes(w, &v, 8); }
static void wr_f32(writer *w, float v) { wr_bytes(w, &v, 4); }
static __attribute__((unused)) void wr_bool(writer *w, int32_t v) { uint8_t b = v ? 1 : 0; wr_bytes(w, &b, 1); }
static void wr_str(writer *w, const char *s)
{
    uint32_t n = (uint32_t)strlen(s);
    uint32_t v = n;
    while (v >= 0x80) { uint8_t b = (uint8_t)(v | 0x80); wr_bytes(w, &b, 1); v >>= 7; }
    uint8_t b = (uint8_t)v;
    wr_bytes(w, &b, 1);
    wr_bytes(w, s, (int)n);
}

/* Ends a buffer call: the byte count goes back through *size; a buffer too small is reported
   with ERROR_BUFFER_OVERFLOW and the size needed. */
static int finish(writer *w, int32_t *size, int result)
{
    *size = w->len;
    return w->len > w->cap ? ERROR_BUFFER_OVERFLOW : result;
}

#include "galririo_records.h"

/* ---- BSTR fields of the struct records (length-prefixed UTF-16, allocated with malloc and an
   8-byte header, the way .NET allocates and frees them on Linux) ---- */

static void bstr_get(BSTR b, char *dst, int cap)
{
    int i = 0;
    if (b) for (; b[i] && i < cap - 1; ++i) dst[i] = b[i] < 128 ? (char)b[i] : '?';
    dst[i] = 0;
}

static void bstr_set(BSTR *field, const char *s)
{
    size_t n = strlen(s);
    uint8_t *p = malloc(8 + 2 * (n + 1));
    if (!p) return;
    *(uint32_t *)(p + 4) = (uint32_t)(2 * n);
    uint16_t *b = (uint16_t *)(p + 8);
    for (size_t i = 0; i < n; ++i) b[i] = (uint8_t)s[i];
    b[n] = 0;
    if (*field) free((uint8_t *)*field - 8);
    *field = b;
}

/* ---- refrigerants ---- */

typedef struct
{
    double a, b;      /* ln p[bar] = a - b / T[K] */
    double r;         /* gas constant of the vapour, kJ/(kg K) */
    double kappa;     /* polytropic exponent */
    double latent;    /* enthalpy of evaporation at 0 degC, kJ/kg */
    double cpl;       /* liquid heat capacity, kJ/(kg K) */
    double glide;     /* temperature glide of a blend, K */
} refrigerant;

static refrigerant make_ref(double t1, double p1, double t2, double p2, double r, double kappa, double latent, double cpl, double glide)
{
    refrigerant f;
    double x1 = 1.0 / (t1 + 273.15), x2 = 1.0 / (t2 + 273.15);
    f.b = (log(p2) - log(p1)) / (x1 - x2);
    f.a = log(p1) + f.b * x1;
    f.r = r; f.kappa = kappa; f.latent = latent; f.cpl = cpl; f.glide = glide;
    return f;
}

static refrigerant ref_of(const char *name)
{
    if (strstr(name, "744") || strstr(name, "CO2")) return make_ref(-30, 14.3, 20, 57.3, 0.189, 1.30, 231, 2.5, 0);
    if (strstr(name, "404") || strstr(name, "507")) return make_ref(0, 6.1, 40, 18.3, 0.085, 1.10, 164, 1.4, 0.7);
    if (strstr(name, "407")) return make_ref(0, 5.0, 40, 16.0, 0.096, 1.11, 212, 1.5, 6.5);
    if (strstr(name, "410") || strstr(name, "32")) return make_ref(0, 8.0, 40, 24.2, 0.115, 1.17, 221, 1.6, 0.1);
    if (strstr(name, "448") || strstr(name, "449")) return make_ref(0, 5.4, 40, 17.0, 0.093, 1.11, 200, 1.4, 5.0);
    if (strstr(name, "717") || strstr(name, "NH3")) return make_ref(0, 4.3, 40, 15.5, 0.488, 1.31, 1262, 4.7, 0);
    if (strstr(name, "290") || strstr(name, "1270")) return make_ref(0, 4.7, 40, 13.7, 0.189, 1.13, 375, 2.6, 0);
    if (strstr(name, "22")) return make_ref(0, 5.0, 40, 15.3, 0.096, 1.16, 205, 1.2, 0);
    if (strstr(name, "1234") || strstr(name, "513")) return make_ref(0, 3.2, 40, 10.2, 0.073, 1.09, 163, 1.4, 0);
    return make_ref(0, 2.93, 40, 10.2, 0.0815, 1.12, 199, 1.4, 0); /* R134a */
}

static double p_sat(const refrigerant *f, double t) { return exp(f->a - f->b / (t + 273.15)); }
static double t_sat(const refrigerant *f, double p) { return f->b / (f->a - log(p > 1e-6 ? p : 1e-6)) - 273.15; }

/* ---- the types the library knows ---- */

/* The types of each design call (the same types stand in the engine's data set) with their
   series number as Converter.SeriesNo sends it (0: no series of their own), their swept volume
   at 50 Hz in m3/h (for the WV condensers the size their tube area follows from) and marks
   (R717_ONLY and R717_TOO: the types the data set approves for R717). */
enum { TANDEM = 1, R717_ONLY = 2, R717_TOO = 4 };
typedef struct { const char *call; int serie; const char *typ; double volume; int marks; } known_type;

static const known_type known_types[] = {
    { "CS", 1, "CSH6553-35", 330, 0 }, { "CS", 1, "CSH7573-60", 560, 0 }, { "CS", 1, "CSVH24-125", 900, 0 },
    { "CS", 2, "CSW6583-40", 380, 0 }, { "CS", 2, "CSW7593-80", 700, 0 },
    { "HS", 1, "HSK7471-75", 160, 0 }, { "HS", 1, "HSK8591-180", 410, 0 },
    { "HS", 2, "HSN7471-60", 140, 0 }, { "HS", 2, "HSN8591-160", 350, 0 },
    { "OS", 1, "OSK5341", 500, 0 }, { "OS", 1, "OSK7461", 900, 0 }, { "OS", 2, "OSN8571", 1400, 0 },
    { "OS", 0, "OSKA5341", 500, R717_ONLY },
    { "ESC", 1, "ESH730", 60, 0 }, { "ESC", 1, "ESH736", 75, 0 }, { "ESC", 1, "ESH736-2", 150, TANDEM },
    { "ESC", 2, "GSD80235VA", 100, 0 }, { "ESC", 2, "GSD80295VW", 180, 0 }, { "ESC", 8, "ESH77-60", 120, 0 },
    { "SHK", 0, "S4T-5.2", 110, R717_TOO }, { "SHK", 0, "S6F-30.2", 230, R717_TOO },
    { "OHF", 0, "4PFC", 50, R717_TOO }, { "OHF", 0, "6PFC", 90, R717_TOO },
    { "OHK", 0, "4N.2", 50, R717_TOO }, { "OHK", 0, "6F.2", 90, R717_TOO },
    { "OHK", 0, "W4NA", 50, R717_ONLY }, { "OHK", 0, "W6FA", 90, R717_ONLY },
    { "LH", 1, "LH64/4EC-4.2", 10, 0 }, { "LH", 1, "LH104/4EC-4.2", 16, 0 }, { "LH", 2, "LHZ104/4EC-4.2", 16, 0 },
    { "LH", 3, "LHQ84/4EC-4.2", 13, 0 }, { "LH", 4, "LD044/2HC-1.2", 6, 0 }, { "LH", 5, "LHV6/4FC-5.F1", 20, 0 },
    { "LLSH", 0, "LH104/S4N-8.2", 220, 0 }, { "LLSH", 0, "LH135/S4G-12.2", 400, 0 },
    { "LWV", 0, "K573H", 38, 0 }, { "LWV", 0, "K573HB", 38, 0 }, { "LWV", 0, "K813H", 68, 0 }, { "LWV", 0, "K1053HP", 105, 0 },
};
#define KNOWN_TYPES ((int)(sizeof known_types / sizeof known_types[0]))

/* The entry of a type in a design call's list (any call's when call is NULL), or NULL. The name
   may carry one suffix of a refrigerant or oil variant (Y, P, Z, -K). */
static const known_type *known_type_of(const char *call, const char *typ)
{
    size_t len = strlen(typ), base = len;
    if (len > 2 && strcmp(typ + len - 2, "-K") == 0) base = len - 2;
    else if (len > 1 && strchr("YPZ", typ[len - 1])) base = len - 1;
    for (int k = 0; k < KNOWN_TYPES; ++k)
    {
        const char *t = known_types[k].typ;
        if ((call == NULL || strcmp(known_types[k].call, call) == 0)
            && (strcmp(t, typ) == 0 || (strlen(t) == base && strncmp(t, typ, base) == 0)))
            return &known_types[k];
    }
    return NULL;
}

/* ---- compressors ---- */

typedef struct { char typ[128]; char ref[64]; } names;

/* Swept volume at 50 Hz in m3/h: a known type's own, else from the digits and letters of the
   type designation. */
static double displacement(const char *typ)
{
    const known_type *known = known_type_of(NULL, typ);
    if (known) return known->volume;
    double digits = 0, letters = 0;
    for (const char *c = typ; *c; ++c)
    {
        if (*c >= '0' && *c <= '9') digits += *c - '0';
        else if ((*c >= 'A' && *c <= 'Z') || (*c >= 'a' && *c <= 'z')) letters += 1;
    }
    if (digits == 0 && letters == 0) return 0;
    return 4.0 + 3.0 * digits + 0.5 * letters;
}

typedef struct
{
    double q;      /* refrigerating capacity, kW */
    double p;      /* power input, kW */
    double i;      /* current at the given voltage, A */
    double m;      /* mass flow, kg/h */
    double cop;
    double th;     /* discharge temperature, degC */
    double vg;     /* swept volume at the running speed, m3/h */
    double p0, pc; /* suction and discharge pressure, bar */
    double qh;     /* heat rejection, kW */
    double qsh;    /* the part of q from the suction superheat, kW */
} point;

/* One operating point: evaporating t0 and condensing tc (dew), suction gas ts, liquid tl (both
   ignored when not above / below the saturation), speed as a share of 50 Hz. */
static point compressor_point(const char *typ, const char *refname, double t0, double tc, double ts, double tl, double speed, double volt)
{
    point o;
    memset(&o, 0, sizeof(o));
    refrigerant f = ref_of(refname);
    double v50 = displacement(typ);
    if (v50 <= 0 || speed <= 0) return o;
    if (ts <= t0) ts = t0 + 10;
    if (tl >= tc || tl < -100) tl = tc;
    o.p0 = p_sat(&f, t0);
    o.pc = p_sat(&f, tc);
    if ((strstr(refname, "744") || strstr(refname, "CO2")) && tc > 28) o.pc = fmax(o.pc, 2.7 * tc - 6.1); /* CO2 above the critical point */
    double ratio = o.pc / o.p0;
    double lambda = fmax(0.15, 0.96 - 0.045 * (ratio - 1.0));
    double rho = o.p0 * 100.0 / (f.r * (ts + 273.15));
    o.vg = v50 * speed;
    o.m = o.vg * rho * lambda;
    double dh = f.latent - 0.9 * t0 - f.cpl * (tl - t0) + 0.6 * (ts - t0);
    if (dh < 10) dh = 10;
    o.q = o.m / 3600.0 * dh;
    o.qsh = o.m / 3600.0 * 0.6 * (ts - t0);
    double k = f.kappa, tsk = ts + 273.15;
    double w = k / (k - 1) * f.r * tsk * (pow(ratio, (k - 1) / k) - 1.0);
    double eta = 0.72 - 0.004 * fabs(speed * 50 - 50);
    o.p = o.m / 3600.0 * w / eta;
    o.th = tsk * pow(ratio, (k - 1) / k) - 273.15 + 8.0;
    o.cop = o.p > 0 ? o.q / o.p : 0;
    o.qh = o.q + o.p;
    o.i = volt > 0 ? o.p * 1000.0 / (sqrt(3.0) * volt * 0.85) : 0;
    return o;
}

/* The type a design call calculates. In capacity mode (i_Flags bit 2) the smallest of the call's
   types in the series (all of them for series 0) that reaches the requested capacity at the
   operating point, the largest when none does; tandem types only for a tandem (bit 512),
   ammonia types only for R717 and for R717 only the types approved for it. Else the given type,
   when the call knows it. n->typ is set to the selected type; an unknown type or an empty
   selection leaves the point zero. */
static point select_point(const char *call, int flags, int serie, double qreq, names *n,
                          double t0, double tc, double ts, double tl, double speed, double volt)
{
    point best;
    memset(&best, 0, sizeof best);
    if ((flags & 2) == 0)
        return known_type_of(call, n->typ) ? compressor_point(n->typ, n->ref, t0, tc, ts, tl, speed, volt) : best;
    const char *chosen = NULL;
    int ammonia = strstr(n->ref, "717") != NULL;
    for (int k = 0; k < KNOWN_TYPES; ++k)
    {
        const known_type *e = &known_types[k];
        if (strcmp(e->call, call) != 0 || (serie != 0 && e->serie != serie)) continue;
        if (((e->marks & TANDEM) != 0) != ((flags & 512) != 0) || ((e->marks & R717_ONLY) && !ammonia)
            || (ammonia && !(e->marks & (R717_ONLY | R717_TOO)))) continue;
        point p = compressor_point(e->typ, n->ref, t0, tc, ts, tl, speed, volt);
        if (p.q <= 0) continue;
        int meets = p.q >= qreq, best_meets = chosen && best.q >= qreq;
        if (!chosen || (meets && (!best_meets || p.q < best.q)) || (!meets && !best_meets && p.q > best.q))
        {
            best = p;
            chosen = e->typ;
        }
    }
    snprintf(n->typ, sizeof n->typ, "%s", chosen ? chosen : "");
    return best;
}

/* Net cooling capacity: the capacity less the part of the suction superheat that is not useful
   (i_TN percent is useful when i_Flags bit 8 asks for a useful superheat, else all of it). */
static double net_capacity(point pt, int flags, double tn)
{
    double useful = (flags & 8) != 0 ? fmin(fmax(tn, 0), 100) / 100.0 : 1.0;
    return pt.q - (1.0 - useful) * pt.qsh;
}

static double hz_of_freq_id(int id)
{
    switch (id)
    {
        case 1: case 3: return 50;
        case 2: case 4: return 60;
        default: return 0;
    }
}

static int standard_voltage(double hz) { return hz >= 60 ? 460 : 400; }

/* ---- motors ---- */

/* Motor size class from the compressor's swept volume; motor numbers are size * 10 + frequency
   id, so the technical data can be worked out again from the number alone. */
static int motor_size(const char *typ) { return (int)ceil(displacement(typ) / 10.0); }

typedef struct { double pn, speed, wc, lra, mcc; } motor;

static motor motor_data(int number, int volt)
{
    motor m;
    int size = number / 10, id = number % 10;
    double hz = hz_of_freq_id(id);
    memset(&m, 0, sizeof(m));
    /* A number that does not carry a frequency: 60 Hz grids by their voltages, else 50 Hz. */
    if (hz <= 0) hz = (volt == 208 || volt == 460 || volt == 575) ? 60 : 50;
    if (size <= 0 || hz <= 0 || volt <= 0) return m;
    m.speed = 60.0 * hz * 0.97;                 /* two-pole, 3 % slip */
    m.pn = 1.8 * size * hz / 50.0;              /* kW, rising with speed */
    m.wc = m.pn * 1000.0 / (sqrt(3.0) * volt * 0.85 * 0.88) * 1.25;
    m.lra = 6.0 * m.wc;
    m.mcc = 1.4 * m.wc;
    return m;
}

static void motor_code(char *dst, int number, int design)
{
    snprintf(dst, 32, "%d%c%d", number / 10, design == 2 ? 'P' : 'S', number % 10);
}

/* The range alone ("360-440"): the callers add the unit, winding and frequency. */
static void voltage_range(char *dst, int volt, int number)
{
    (void)number;
    snprintf(dst, 64, "%d-%d", (int)(volt * 0.9), (int)(volt * 1.1));
}

EXPORT int BNP_Standard(BNP_Standard_Input *in, BNP_Standard_Output *out)
{
    char typ[128], buf[64];
    bstr_get(in->i_Typ, typ, sizeof typ);
    double hz = hz_of_freq_id(in->i_Freq);
    int size = motor_size(typ);
    if (hz <= 0 || size <= 0) { out->result = -1; return out->result; }
    out->o_Number = size * 10 + in->i_Freq;
    out->o_Design = size >= 5 ? 2 : 1;
    out->o_OpVolt = standard_voltage(hz);
    out->o_Factor = (float)(hz / 50.0);
    motor_code(buf, out->o_Number, out->o_Design);
    bstr_set(&out->o_MC, buf);
    voltage_range(buf, out->o_OpVolt, out->o_Number);
    bstr_set(&out->o_VR, buf);
    out->result = 0;
    return 0;
}

EXPORT int BNP_Alt(BNP_Alt_Input *in, BNP_Alt_Output *out)
{
    char typ[128];
    bstr_get(in->i_Typ, typ, sizeof typ);
    int id = in->i_Number > 0 ? in->i_Number % 10 : in->i_Freq;
    int size = motor_size(typ);
    if (size <= 0 || hz_of_freq_id(id) <= 0) { out->result = -1; return out->result; }
    out->o_Number = size * 10 + id;
    out->o_Design = in->i_Design > 0 ? in->i_Design : 1;
    out->o_OpVolt = in->i_OpVolt > 0 ? in->i_OpVolt : standard_voltage(hz_of_freq_id(id));
    out->result = 0;
    return 0;
}

EXPORT int BNP_Motor(BNP_Motor_Input *in, BNP_Motor_Output *out)
{
    char typ[128];
    bstr_get(in->i_Typ, typ, sizeof typ);
    int size = motor_size(typ);
    if (size <= 0 || hz_of_freq_id(in->i_Freq) <= 0 || in->i_OpVolt <= 0) { out->result = -1; return out->result; }
    out->o_Net = size * 10 + in->i_Freq;
    out->o_Design = size >= 5 ? 2 : 1;
    out->o_OpVolt = in->i_OpVolt;
    out->result = 0;
    return 0;
}

static const int volts50[] = { 220, 230, 380, 400, 415 };
static const int volts60[] = { 208, 230, 380, 460, 575 };

static int voltages_of(int freq_id, const int **list)
{
    double hz = hz_of_freq_id(freq_id);
    if (hz <= 0) return 0;
    *list = hz >= 60 ? volts60 : volts50;
    return 5;
}

EXPORT int BNP_Motors(BNP_Motors_Input *in, uint8_t *buffer, int32_t cap, int32_t *written)
{
    char typ[128];
    bstr_get(in->i_Typ, typ, sizeof typ);
    const int *volts;
    int nv = voltages_of(in->i_Freq, &volts);
    int size = motor_size(typ);
    if (nv == 0 || size <= 0) { *written = 0; return -1; }
    BNP_Motors_Output *o = calloc(1, sizeof *o);
    int std_volt = standard_voltage(hz_of_freq_id(in->i_Freq));
    for (int i = 0; i < nv && o->n_o_Data < 16; ++i)
    {
        for (int design = 1; design <= (size >= 5 ? 2 : 1); ++design)
        {
            BNP_Motors_OutputData *d = &o->o_Data[o->n_o_Data];
            d->Number = size * 10 + in->i_Freq;
            d->Design = design;
            d->OpVolt = volts[i];
            motor_code(d->Motorcode, d->Number, design);
            if (volts[i] == std_volt && design == (size >= 5 ? 2 : 1)) o->o_Std = o->n_o_Data;
            o->n_o_Data++;
        }
    }
    writer w = { buffer, cap, 0 };
    write_BNP_Motors_Output(&w, o);
    free(o);
    return finish(&w, written, 0);
}

EXPORT int BNP_Sup(BNP_Sup_Input *in, BNP_Sup_Output *out)
{
    char typ[128], buf[64];
    bstr_get(in->i_Typ, typ, sizeof typ);
    if (motor_size(typ) <= 0 || in->i_Number <= 0 || hz_of_freq_id(in->i_Number % 10) <= 0) { out->result = -1; return out->result; }
    out->o_Number = in->i_Number;
    out->o_Design = in->i_Design > 0 ? in->i_Design : 1;
    out->o_OpVolt = in->i_OpVolt > 0 ? in->i_OpVolt : standard_voltage(hz_of_freq_id(in->i_Number % 10));
    motor_code(buf, out->o_Number, out->o_Design);
    bstr_set(&out->o_MC, buf);
    voltage_range(buf, out->o_OpVolt, out->o_Number);
    bstr_set(&out->o_VR, buf);
    out->result = 0;
    return 0;
}

static int techdata_common(BSTR typb, int number, int design, int volt, motor *m, char *mc, char *vr)
{
    char typ[128];
    bstr_get(typb, typ, sizeof typ);
    if (motor_size(typ) <= 0) return -1;
    if (volt <= 0) volt = standard_voltage(hz_of_freq_id(number % 10));
    /* Motor numbers not made by BNP_Standard (size * 10 + frequency id) get the type's size. */
    if (number / 10 <= 0 || hz_of_freq_id(number % 10) <= 0) number = motor_size(typ) * 10 + number % 10;
    *m = motor_data(number, volt);
    if (m->pn <= 0) return -2;
    /* The currents follow the compressor's largest power input (t0 12 degC, tc 65 degC) at the
       motor's speed, so they differ by type and not only by motor size. */
    double p = compressor_point(typ, "R134a", 12, 65, 22, 65, m->speed / (60.0 * 50 * 0.97), volt).p;
    m->wc = p * 1000.0 / (sqrt(3.0) * volt * 0.85);
    m->lra = 6.0 * m->wc;
    m->mcc = 1.4 * m->wc;
    motor_code(mc, number, design);
    voltage_range(vr, volt, number);
    return 0;
}

EXPORT int BNP_TechData(BNP_TechData_Input *in, BNP_TechData_Output *out)
{
    motor m;
    char mc[32], vr[64];
    out->result = techdata_common(in->i_Typ, in->i_Number, in->i_Design, in->i_OpVolt, &m, mc, vr);
    if (out->result != 0) return out->result;
    bstr_set(&out->o_MC, mc);
    bstr_set(&out->o_VR, vr);
    out->o_WR = in->i_Design == 2 ? 2 : 1;
    out->o_Mult = 1;
    out->o_WC = (float)m.wc;
    out->o_SCy = (float)m.lra;
    out->o_SCyy = (float)(m.lra / 3.0);
    out->o_MCC = (float)m.mcc;
    out->o_RLA14 = (float)(m.mcc / 1.4);
    out->o_RLA15 = (float)(m.mcc / 1.5);
    return 0;
}

EXPORT int BNP_TechDataS(BNP_TechDataS_Input *in, BNP_TechDataS_Output *out)
{
    motor m;
    char mc[32], vr[64], buf[32];
    out->result = techdata_common(in->i_Typ, in->i_Number, in->i_Design, in->i_OpVolt, &m, mc, vr);
    if (out->result != 0) return out->result;
    bstr_set(&out->o_MC, mc);
    bstr_set(&out->o_VR, vr);
    out->o_WR = in->i_Design == 2 ? 2 : 1;
    out->o_Mult = 1;
    snprintf(buf, sizeof buf, "%.1f", m.wc); bstr_set(&out->o_WC, buf);
    snprintf(buf, sizeof buf, "%.1f", m.lra); bstr_set(&out->o_SCy, buf);
    snprintf(buf, sizeof buf, "%.1f", m.lra / 3.0); bstr_set(&out->o_SCyy, buf);
    snprintf(buf, sizeof buf, "%.1f", m.mcc); bstr_set(&out->o_MCC, buf);
    snprintf(buf, sizeof buf, "%.1f", m.mcc / 1.4); bstr_set(&out->o_RLA14, buf);
    snprintf(buf, sizeof buf, "%.1f", m.mcc / 1.5); bstr_set(&out->o_RLA15, buf);
    return 0;
}

EXPORT int BNP_Voltage(BNP_Voltage_Input *in, BNP_Voltage_Output *out, int32_t *size)
{
    const int *volts;
    int nv = voltages_of(in->i_Freq, &volts);
    int n = 0;
    /* UL frequencies (3, 4) list only the voltages of the North American grids. */
    for (int i = 0; i < nv && n < *size && n < 64; ++i)
        if (in->i_Freq <= 2 || volts[i] != 400) out->o_TVoltAry[n++] = volts[i];
    *size = n;
    out->result = n > 0 ? 0 : -1;
    return out->result;
}

/* ---- compressor selections (struct records) ---- */

static names names_of(BSTR typ, BSTR ref)
{
    names n;
    bstr_get(typ, n.typ, sizeof n.typ);
    bstr_get(ref, n.ref, sizeof n.ref);
    return n;
}

/* Speed as a share of 50 Hz: the inverter frequency when an inverter runs the compressor, else
   the grid frequency of the motor, reduced by a capacity regulation step below 100 %. */
static double speed_of(int fi, double fc_hz, int motor_number, double cr)
{
    double hz = (fi != 0 && fc_hz > 0) ? fc_hz : (motor_number % 10 == 2 || motor_number % 10 == 4 ? 60 : 50);
    double share = (cr > 0 && cr < 100) ? cr / 100.0 : 1.0;
    return hz / 50.0 * share;
}

/* Fields every selection record carries; set 1 holds the selected type, set 2 stays empty. */
#define SELECTION_COMMON(o, n, pt, qnet)                                          \
    do {                                                                          \
        bstr_set(&(o)->o_T1, (n).typ);                                            \
        bstr_set(&(o)->o_T2, "");                                                 \
        (o)->o_Q1 = (pt).q;                                                       \
        (o)->o_QU1 = (pt).q;                                                      \
        (o)->o_QN1 = (qnet);                                                      \
        (o)->o_QC1 = (pt).q;                                                      \
        (o)->o_QH1 = (pt).qh;                                                     \
        (o)->o_E1 = (pt).cop;                                                     \
        (o)->o_EN1 = (pt).cop;                                                    \
        (o)->o_VG1 = (pt).vg;                                                     \
        (o)->o_TH1 = (pt).th;                                                     \
        (o)->o_Hint1 = (pt).th > 130 ? 1 : 0;                                     \
        (o)->o_Hint2 = (pt).pc / (pt).p0 > 12 ? 1 : 0;                            \
        (o)->result = (pt).q > 0 ? 0 : -2;                                        \
        bstr_set(&(o)->o_Err, (pt).q > 0 ? "" : "Compressor type not found");    \
    } while (0)

EXPORT int CS_Design(CS_Design_Input *in, CS_Design_Output *out)
{
    names n = names_of(in->i_Typ, in->i_Ref);
    double speed = speed_of(in->i_FI, in->i_FCOF, in->i_NET, in->i_CR);
    double volt = in->i_OV > 0 ? in->i_OV : 400;
    point pt = select_point("CS", in->i_Flags, in->i_Serie, in->i_Q, &n, in->i_T0, in->i_TC, in->i_TS, in->i_TL, speed, volt);
    SELECTION_COMMON(out, n, pt, net_capacity(pt, in->i_Flags, in->i_TN));
    out->o_M1 = pt.m;
    out->o_OP1 = in->i_OP;
    out->o_CR1 = in->i_CR > 0 ? in->i_CR : 100;
    out->o_Qmin1 = in->i_FI != 0 ? pt.q * 25.0 / (speed * 50) : pt.q;
    out->o_Qmax1 = in->i_FI != 0 ? pt.q * 70.0 / (speed * 50) : pt.q;
    out->output_1 = pt.p;
    out->o_I1 = pt.i;
    out->o_COS1 = 0.85;
    out->o_TL1 = in->i_TL;
    out->o_QA1 = in->i_TOC != 0 ? 0.15 * pt.p : 0;
    out->o_VOL1 = 0.02 * pt.vg;
    out->o_TOL1 = in->i_TOL;
    out->o_QS1 = pt.q * fmax(0, in->i_TC - in->i_TLC) * 0.01;
    return out->result;
}

EXPORT int HS_Design(HS_Design_Input *in, HS_Design_Output *out)
{
    names n = names_of(in->i_Typ, in->i_Ref);
    double speed = speed_of(in->i_FI, in->i_FCOF, in->i_NET, in->i_CR);
    point pt = select_point("HS", in->i_Flags, in->i_Serie, in->i_Q, &n, in->i_T0, in->i_TC, in->i_TS, in->i_TL, speed, in->i_OV > 0 ? in->i_OV : 400);
    SELECTION_COMMON(out, n, pt, net_capacity(pt, in->i_Flags, in->i_TN));
    out->o_M1 = pt.m;
    out->o_OP1 = in->i_OP;
    out->o_CR1 = in->i_CR > 0 ? in->i_CR : 100;
    out->o_Qmin1 = pt.q * 0.25;
    out->o_Qmax1 = pt.q;
    out->o_P1 = pt.p;
    out->o_I1 = pt.i;
    out->o_COS1 = 0.85;
    out->o_TL1 = in->i_TL;
    out->o_QA1 = 0.2 * pt.p;
    out->o_VOL1 = 0.05 * pt.vg;
    out->o_TOL1 = in->i_TOL;
    return out->result;
}

EXPORT int OS_Design(OS_Design_Input *in, OS_Design_Output *out)
{
    names n = names_of(in->i_Typ, in->i_Ref);
    double speed = speed_of(in->i_FI, in->i_FCOF, in->i_NET, in->i_CR);
    point pt = select_point("OS", in->i_Flags, in->i_Serie, in->i_Q, &n, in->i_T0, in->i_TC, in->i_TS, in->i_TL, speed, in->i_OV > 0 ? in->i_OV : 400);
    SELECTION_COMMON(out, n, pt, net_capacity(pt, in->i_Flags, in->i_TN));
    out->o_M1 = pt.m;
    out->o_OP1 = in->i_OP;
    out->o_P1 = pt.p;
    out->o_MT1 = pt.m;
    out->o_TL1 = in->i_TL;
    out->o_THC1 = pt.th - 25;
    out->o_QA1 = 0.3 * pt.p;
    out->o_VOL1 = 0.08 * pt.vg;
    out->o_TOL1 = in->i_TOL;
    return out->result;
}

EXPORT int ESC_Design(ESC_Design_Input *in, ESC_Design_Output *out)
{
    names n = names_of(in->i_Typ, in->i_Ref);
    double speed = speed_of(in->i_FI, in->i_FCF, in->i_NET, in->i_CR);
    point pt = select_point("ESC", in->i_Flags, in->i_Serie, in->i_Q, &n, in->i_T0, in->i_TC, in->i_TS, in->i_TL, speed, in->i_OV > 0 ? in->i_OV : 400);
    SELECTION_COMMON(out, n, pt, net_capacity(pt, in->i_Flags, in->i_TN));
    out->o_M1 = pt.m;
    out->o_FCF1 = (int)lround(speed * 50);
    out->o_FCFmin1 = in->i_FI != 0 ? 25 : out->o_FCF1;
    out->o_FCFmax1 = in->i_FI != 0 ? 70 : out->o_FCF1;
    out->o_Qmin1 = pt.q * out->o_FCFmin1 / (speed * 50);
    out->o_Qmax1 = pt.q * out->o_FCFmax1 / (speed * 50);
    out->o_P1 = pt.p;
    out->o_I1 = pt.i;
    out->o_COS1 = 0.85;
    out->o_TL1 = in->i_TL;
    return out->result;
}

EXPORT int SHK_Design(SHK_Design_Input *in, SHK_Design_Output *out)
{
    names n = names_of(in->i_Typ, in->i_Ref);
    double speed = speed_of(in->i_FI, in->i_FCF, in->i_NET, in->i_CR);
    point pt = select_point("SHK", in->i_Flags, in->i_Serie, in->i_Q, &n, in->i_T0, in->i_TC, in->i_TS, in->i_TL, speed, in->i_OV > 0 ? in->i_OV : 400);
    SELECTION_COMMON(out, n, pt, net_capacity(pt, in->i_Flags, in->i_TN));
    /* Two-stage: the intermediate pressure is the geometric mean of suction and discharge. */
    double pi = sqrt(pt.p0 * pt.pc);
    out->o_OP1 = in->i_OP;
    out->o_FCF1 = (int)lround(speed * 50);
    out->o_FCFmin1 = in->i_FI != 0 ? 25 : out->o_FCF1;
    out->o_FCFmax1 = in->i_FI != 0 ? 70 : out->o_FCF1;
    out->o_Qmin1 = pt.q * out->o_FCFmin1 / (speed * 50);
    out->o_Qmax1 = pt.q * out->o_FCFmax1 / (speed * 50);
    out->o_P1 = pt.p;
    out->o_I1 = pt.i;
    out->o_COS1 = 0.85;
    out->o_VH1 = pt.vg / 2;
    out->o_ML1 = pt.m;
    out->o_MH1 = pt.m * 1.2;
    out->o_PI1 = pi;
    refrigerant f = ref_of(n.ref);
    out->o_TI1 = t_sat(&f, pi);
    out->o_DT1 = in->i_TC - in->i_TL;
    out->o_TL1 = in->i_TL;
    return out->result;
}

EXPORT int OHF_Design(OHF_Design_Input *in, OHF_Design_Output *out)
{
    names n = names_of(in->i_Typ, in->i_Ref);
    point pt = select_point("OHF", in->i_Flags, in->i_Serie, in->i_Q, &n, in->i_T0, in->i_TC, in->i_TS, in->i_TL, speed_of(0, 0, in->i_NET, 0), in->i_OV > 0 ? in->i_OV : 400);
    SELECTION_COMMON(out, n, pt, net_capacity(pt, in->i_Flags, in->i_TN));
    out->o_M1 = pt.m;
    out->o_P1 = pt.p;
    out->o_CV1 = pt.q > 0 ? pt.p / pt.q : 0;
    return out->result;
}

EXPORT int OHK_Design(OHK_Design_Input *in, OHK_Design_Output *out)
{
    names n = names_of(in->i_Typ, in->i_Ref);
    point pt = select_point("OHK", in->i_Flags, in->i_Serie, in->i_Q, &n, in->i_T0, in->i_TC, in->i_TS, in->i_TL, speed_of(0, 0, in->i_NET, 0), in->i_OV > 0 ? in->i_OV : 400);
    SELECTION_COMMON(out, n, pt, net_capacity(pt, in->i_Flags, in->i_TN));
    out->o_M1 = pt.m;
    out->o_OP1 = in->i_OP;
    out->o_P1 = pt.p;
    out->o_MP1 = pt.m * 0.1;
    out->o_MT1 = pt.m * 1.1;
    out->o_SP1 = 1450 * (in->i_NET % 10 == 2 ? 1.2 : 1.0);
    return out->result;
}

EXPORT int VELVORA_Design(VELVORA_Design_Input_Native *in, VELVORA_Design_Output_Native *out)
{
    names n = names_of(in->i_Typ, in->i_Ref);
    double speed = speed_of(in->i_FI, in->i_FCF, in->i_NET, in->i_CR);
    point pt = compressor_point(n.typ, n.ref, in->i_T0, in->i_TC, in->i_TS, in->i_TL, speed, in->i_OV > 0 ? in->i_OV : 400);
    SELECTION_COMMON(out, n, pt, net_capacity(pt, in->i_Flags, in->i_TN));
    out->o_M1 = pt.m;
    out->o_OP1 = in->i_OP;
    out->o_FCF1 = (int)lround(speed * 50);
    out->o_FCFmin1 = in->i_FI != 0 ? 25 : speed * 50;
    out->o_FCFmax1 = in->i_FI != 0 ? 70 : speed * 50;
    out->o_Qmin1 = pt.q * out->o_FCFmin1 / (speed * 50);
    out->o_Qmax1 = pt.q * out->o_FCFmax1 / (speed * 50);
    out->output_1 = pt.p;
    out->o_I1 = pt.i;
    out->o_COS1 = 0.85;
    out->o_PC1 = pt.pc;
    return out->result;
}

/* Technical data: the largest power input in the envelope (t0 12 degC, tc 65 degC at 60 Hz). */
static float max_power(const char *typ, const char *ref) { return (float)compressor_point(typ, ref, 12, 65, 22, 65, 1.2, 400).p; }
static int multiplicity(const char *typ) { return strchr(typ, '2') && strchr(typ, 'T') ? 2 : 1; }

#define TECHDATA(NAME)                                                             \
    EXPORT int NAME(NAME##_Input *in, NAME##_Output *out)                          \
    {                                                                              \
        char typ[128];                                                             \
        bstr_get(in->i_Typ, typ, sizeof typ);                                      \
        if (displacement(typ) <= 0) { out->result = -2; return out->result; }      \
        out->o_Mult = multiplicity(typ);                                           \
        out->o_PC = max_power(typ, "R134a") * out->o_Mult;                         \
        out->result = 0;                                                           \
        return 0;                                                                  \
    }

TECHDATA(CS_TechData)
TECHDATA(ESC_TechData)
TECHDATA(HS_TechData)
TECHDATA(SHK_TechData)

EXPORT int VELVORA_TechData(VELVORA_TechData_Input *in, VELVORA_TechData_Output *out)
{
    char typ[128];
    bstr_get(in->i_Typ, typ, sizeof typ);
    if (displacement(typ) <= 0) { out->result = -2; return out->result; }
    out->o_Mult = multiplicity(typ);
    out->o_PC = (float)compressor_point(typ, "R744", -5, 35, 5, 35, 1.2, 400).p * out->o_Mult;
    out->result = 0;
    return 0;
}

EXPORT int OS_TechData(OS_TechData_Input *in, OS_TechData_Output *out)
{
    char typ[128];
    bstr_get(in->i_Typ, typ, sizeof typ);
    if (displacement(typ) <= 0) { out->result = -2; return out->result; }
    out->o_Mult = multiplicity(typ);
    out->o_PC = max_power(typ, "R134a") * out->o_Mult;
    out->result = 0;
    return 0;
}

/* ---- refrigerant temperatures ---- */

EXPORT int TE_TempPress(TE_TempPress_Input *in, TE_TempPress_Output *out)
{
    char ref[64];
    bstr_get(in->i_Ref, ref, sizeof ref);
    refrigerant f = ref_of(ref);
    out->o_P = p_sat(&f, in->i_T);
    out->result = 0;
    return 0;
}

/* Dew (D), bubble (B) and mean (M) temperatures from the temperatures as given (dew values). */
EXPORT int TE_TempRef(TE_TempRef_Input *in, TE_TempRef_Output *out)
{
    char ref[64];
    bstr_get(in->i_Ref, ref, sizeof ref);
    refrigerant f = ref_of(ref);
    double g0 = f.glide * 0.8, gc = f.glide;
    out->o_T0D = in->i_T0;
    out->o_T0B = in->i_T0 - g0;
    out->o_T0M = in->i_T0 - g0 / 2;
    out->o_TCD = in->i_TC;
    out->o_TCB = in->i_TC - gc;
    out->o_TCM = in->i_TC - gc / 2;
    out->result = 0;
    return 0;
}

EXPORT int WBCFG_BubbleTemp(WBCFG_BubbleTemp_Input *in, WBCFG_BubbleTemp_Output *out)
{
    char ref[64];
    bstr_get(in->i_Ref, ref, sizeof ref);
    refrigerant f = ref_of(ref);
    out->o_TCB = in->i_TC - f.glide;
    out->result = 0;
    return 0;
}

/* Dew temperature from a mean evaporating temperature; the glide at the evaporator inlet is the
   part left after the liquid (i_TL) is throttled, shorter the colder the liquid. */
EXPORT int WBCFG_DewTemp(WBCFG_DewTemp_Input *in, WBCFG_DewTemp_Output *out)
{
    char ref[64];
    bstr_get(in->i_Ref, ref, sizeof ref);
    refrigerant f = ref_of(ref);
    double share = in->i_TC > in->i_T0 ? fmin(1.0, fmax(0.0, (in->i_TL - in->i_T0) / (in->i_TC - in->i_T0))) : 1.0;
    out->o_T0D = in->i_T0 + f.glide * (0.5 + 0.3 * share) / 2;
    out->result = 0;
    return 0;
}

/* Liquid leaving an internal heat exchanger: the heat the suction gas takes up from i_TN
   superheat to i_T2 comes out of the liquid (vapour cp 0.9 against the liquid's). */
EXPORT int WBCFG_Interchange(WBCFG_Interchange_Input *in, WBCFG_Interchange_Output *out)
{
    char ref[64];
    bstr_get(in->i_Ref, ref, sizeof ref);
    refrigerant f = ref_of(ref);
    double gain = in->i_T2 - (in->i_T0 + in->i_TN);
    if (gain < 0) gain = 0;
    out->o_TL2 = in->i_TL1 - gain * 0.9 / f.cpl;
    out->o_Hint1 = out->o_TL2 < in->i_T0 ? 1 : 0;
    out->o_Hint2 = 0;
    bstr_set(&out->o_Err, "");
    out->result = out->o_TL2 < in->i_T0 ? -3 : 0;
    return out->result;
}

static double co2_temperature(double p_bar)
{
    refrigerant f = ref_of("R744");
    return t_sat(&f, p_bar);
}

EXPORT int CO2CALC_Pressure2Temperature(CO2CALC_Pressure2Temperature_Input *in, CO2CALC_Pressure2Temperature_Output *out)
{
    /* Flag bit 0: IP units (psi in, degF out). */
    int ip = in->i_Flags & 1;
    double p = ip ? in->i_Pressure / 14.5038 : in->i_Pressure;
    if (p <= 0) { out->result = -1; return out->result; }
    double t = co2_temperature(p);
    out->o_Temperature = ip ? t * 1.8 + 32 : t;
    out->result = 0;
    return 0;
}

/* ---- capacity steps ---- */

EXPORT int VELVORA_CRSteps(VELVORA_CRSteps_Input *in, uint8_t *buffer, int32_t *size)
{
    char typ[128];
    bstr_get(in->i_Typ, typ, sizeof typ);
    double v = displacement(typ);
    VELVORA_CRSteps_Output o;
    memset(&o, 0, sizeof o);
    if (v <= 0) { *size = 0; return -2; }
    /* Larger machines get more cylinder banks and so more unloading steps. */
    int banks = v > 60 ? 4 : v > 30 ? 3 : 2;
    for (int b = banks; b >= 1 && o.n_o_CRSteps < 16; --b) o.o_CRSteps[o.n_o_CRSteps++] = 100 * b / banks;
    writer w = { buffer, *size, 0 };
    write_VELVORA_CRSteps_Output(&w, &o);
    return finish(&w, size, 0);
}

/* ---- polynomial coefficients (EN 12900 form, fitted by least squares over the envelope) ---- */

static void polynomial_terms(double t0, double tc, double *x)
{
    x[0] = 1; x[1] = t0; x[2] = tc; x[3] = t0 * t0; x[4] = t0 * tc; x[5] = tc * tc;
    x[6] = t0 * t0 * t0; x[7] = tc * t0 * t0; x[8] = t0 * tc * tc; x[9] = tc * tc * tc;
}

static void fit10(double t0min, double t0max, double tcmin, double tcmax, double values[][10], int which, double *coef)
{
    double a[10][11];
    memset(a, 0, sizeof a);
    int k = 0;
    for (int i = 0; i < 10; ++i)
        for (int j = 0; j < 10; ++j, ++k)
        {
            double t0 = t0min + (t0max - t0min) * i / 9.0, tc = tcmin + (tcmax - tcmin) * j / 9.0, x[10];
            polynomial_terms(t0, tc, x);
            for (int r = 0; r < 10; ++r)
            {
                for (int c = 0; c < 10; ++c) a[r][c] += x[r] * x[c];
                a[r][10] += x[r] * values[k][which];
            }
        }
    for (int c = 0; c < 10; ++c)
    {
        int piv = c;
        for (int r = c + 1; r < 10; ++r) if (fabs(a[r][c]) > fabs(a[piv][c])) piv = r;
        for (int j = 0; j < 11; ++j) { double t = a[c][j]; a[c][j] = a[piv][j]; a[piv][j] = t; }
        if (fabs(a[c][c]) < 1e-12) continue;
        for (int r = 0; r < 10; ++r)
        {
            if (r == c) continue;
            double f = a[r][c] / a[c][c];
            for (int j = c; j < 11; ++j) a[r][j] -= f * a[c][j];
        }
    }
    for (int c = 0; c < 10; ++c) coef[c] = fabs(a[c][c]) < 1e-12 ? 0 : a[c][10] / a[c][c];
}

EXPORT int WBPOLY_PolyCalc(WBPOLY_PolyCalc_Input *in, uint8_t *buffer, int32_t *size)
{
    names n = names_of(in->i_Typ, in->i_Ref);
    double speed = speed_of(in->i_FI, in->i_FCF, in->i_NET, in->i_CR);
    if (displacement(n.typ) <= 0) { *size = 0; return -2; }
    WBPOLY_PolyCalc_Output o;
    memset(&o, 0, sizeof o);
    o.o_T0min = -30; o.o_T0max = 10; o.o_TCmin = 25; o.o_TCmax = 60;
    static double values[100][10];
    int k = 0;
    for (int i = 0; i < 10; ++i)
        for (int j = 0; j < 10; ++j, ++k)
        {
            double t0 = o.o_T0min + (o.o_T0max - o.o_T0min) * i / 9.0, tc = o.o_TCmin + (o.o_TCmax - o.o_TCmin) * j / 9.0;
            double ts = in->i_TS > 0 && in->i_TS < 40 ? t0 + in->i_TS : t0 + 10;
            point pt = compressor_point(n.typ, n.ref, t0, tc, ts, tc - (in->i_TLC > 0 ? in->i_TLC : 0), speed, in->i_OV > 0 ? in->i_OV : 400);
            values[k][0] = pt.q * 1000; values[k][1] = pt.p * 1000; values[k][2] = pt.m; values[k][3] = pt.i;
        }
    o.n_o_Coef1 = o.n_o_Coef2 = o.n_o_Coef3 = o.n_o_Coef4 = 10;
    fit10(o.o_T0min, o.o_T0max, o.o_TCmin, o.o_TCmax, values, 0, o.o_Coef1);
    fit10(o.o_T0min, o.o_T0max, o.o_TCmin, o.o_TCmax, values, 1, o.o_Coef2);
    fit10(o.o_T0min, o.o_T0max, o.o_TCmin, o.o_TCmax, values, 2, o.o_Coef3);
    fit10(o.o_T0min, o.o_T0max, o.o_TCmin, o.o_TCmax, values, 3, o.o_Coef4);
    o.o_Spec = in->i_FI != 0 ? 2 : 1;
    writer w = { buffer, *size, 0 };
    write_WBPOLY_PolyCalc_Output(&w, &o);
    return finish(&w, size, 0);
}

/* ---- packs, seasonal figures ---- */

static int type_motor_number(const char *typ, int freq_id) { return motor_size(typ) * 10 + (freq_id > 0 ? freq_id : 1); }

EXPORT int WBCFG_Package(const uint8_t *inbuf, int32_t insize, uint8_t *buffer, int32_t *size)
{
    reader r = { inbuf, insize, 0 };
    WBCFG_Package_Input *in = calloc(1, sizeof *in);
    WBCFG_Package_Output *o = calloc(1, sizeof *o);
    read_WBCFG_Package_Input(&r, in);
    double volt = in->i_OV > 0 ? in->i_OV : 400;
    double base_hz = in->i_FI != 0 && in->i_FCF > 0 ? in->i_FCF : (in->i_Freq == 2 || in->i_Freq == 4 ? 60 : 50);
    int nc = in->i_NC < 0 ? 0 : in->i_NC > 10 ? 10 : in->i_NC;
    for (int k = 0; k < nc; ++k)
    {
        const char *typ = in->i_TTyp[k];
        double part = in->i_Part[k] > 0 ? in->i_Part[k] : 100;
        point pt = compressor_point(typ, in->i_Ref, in->i_T0, in->i_TC, in->i_TS > in->i_T0 ? in->i_TS : in->i_T0 + 10, in->i_TL, base_hz / 50.0 * part / 100.0, volt);
        if (o->n_o_TTyp < 16) strcpy(o->o_TTyp[o->n_o_TTyp++], typ);
        if (pt.q <= 0 || o->n_o_TData >= 16) continue;
        WBCFG_Package_Output_Data *d = &o->o_TData[o->n_o_TData++];
        motor m = motor_data(type_motor_number(typ, in->i_Freq), (int)volt);
        d->o_No = k + 1; d->o_OPS = in->i_OP; d->o_CR = (int)lround(part);
        d->o_FCF = in->i_FI != 0 ? (int)lround(base_hz * part / 100.0) : 0; d->o_FCFmin = in->i_FI != 0 ? 25 : 0; d->o_FCFmax = in->i_FI != 0 ? 70 : 0;
        d->o_VG = pt.vg; d->o_Part = part; d->o_Q0 = pt.q; d->o_Q = pt.q; d->o_Qmin = pt.q * 0.5; d->o_Qmax = pt.q;
        d->o_QN = pt.q; d->o_QCS = pt.qh; d->o_QHS = pt.qh; d->o_P = pt.p; d->o_I = pt.i; d->o_COS = 0.85;
        d->o_E = pt.cop; d->o_ENS = pt.cop; d->o_Mot = m.pn; d->o_M = pt.m; d->o_TL = in->i_TL; d->o_THS = pt.th;
        d->o_VOL = 0.02 * pt.vg; d->o_TOL = in->i_TOL; d->o_THCS = pt.th; d->o_WC = m.wc;
        d->o_Net = type_motor_number(typ, in->i_Freq); d->o_DS = d->o_Net / 10 >= 5 ? 2 : 1;
        motor_code(d->o_MCode, d->o_Net, d->o_DS);
        d->o_Hint1 = pt.th > 130 ? 1 : 0;
        o->o_Q0C += pt.q; o->o_QC += pt.q; o->o_QCC += pt.qh; o->o_QHC += pt.qh; o->o_PC += pt.p;
        o->o_IC += pt.i; o->o_WCC += m.wc; o->o_MC += pt.m; o->o_VOLC += d->o_VOL;
        if (pt.th > o->o_THC) o->o_THC = pt.th;
    }
    o->o_THCC = o->o_THC;
    o->o_TOLC = in->i_TOL;
    o->o_EC = o->o_PC > 0 ? o->o_Q0C / o->o_PC : 0;
    o->o_QCR = in->i_Q > 0 ? o->o_Q0C / in->i_Q * 100 : 100;
    o->o_OP1 = in->i_OP;
    o->result = o->n_o_TData > 0 ? 0 : -2;
    strcpy(o->o_Err, o->result == 0 ? "" : "No compressor of the package could be calculated");
    writer w = { buffer, *size, 0 };
    write_WBCFG_Package_Output(&w, o);
    int res = finish(&w, size, o->result);
    free(in); free(o);
    return res;
}

EXPORT int WBCFG_ScrollComb(const uint8_t *inbuf, int32_t insize, uint8_t *buffer, int32_t *size)
{
    reader r = { inbuf, insize, 0 };
    WBCFG_ScrollComb_Input in;
    WBCFG_ScrollComb_Output o;
    memset(&in, 0, sizeof in); memset(&o, 0, sizeof o);
    read_WBCFG_ScrollComb_Input(&r, &in);
    /* Types that combine with the one at i_NC: the given types whose swept volume lies within a
       factor of two of it, smallest first. */
    double ref = in.i_NC >= 0 && in.i_NC < 10 ? displacement(in.i_TTyp[in.i_NC]) : 0;
    int idx[10], n = 0;
    for (int k = 0; k < 10; ++k)
    {
        double v = displacement(in.i_TTyp[k]);
        if (v <= 0 || (ref > 0 && (v > 2 * ref || v < ref / 2))) continue;
        int j = n++;
        while (j > 0 && displacement(in.i_TTyp[idx[j - 1]]) > v) { idx[j] = idx[j - 1]; --j; }
        idx[j] = k;
    }
    for (int k = 0; k < n && k < 16; ++k) strcpy(o.o_TScroll[o.n_o_TScroll++], in.i_TTyp[idx[k]]);
    o.result = n > 0 ? 0 : -2;
    writer w = { buffer, *size, 0 };
    write_WBCFG_ScrollComb_Output(&w, &o);
    return finish(&w, size, o.result);
}

static void seer_data(WBSEER_SEERCoefficient_Output_Data *d, point pt, double t0, double tc, double cr, double runtime)
{
    double share = runtime / 100.0;
    d->O_T0 = t0; d->O_TC = tc; d->O_CR = cr;
    d->O_Q0 = pt.q * share; d->O_QU = pt.q * share; d->O_QC = pt.q * share; d->O_QH = pt.qh * share;
    d->O_P = pt.p * share; d->O_I = pt.i * share; d->O_COS = 0.85; d->O_E = pt.cop;
    d->O_M = pt.m * share; d->O_TH = pt.th; d->O_TLS = tc; d->O_VOL = 0.02 * pt.vg * share;
}

static void seer_add(WBSEER_SEERCoefficient_Output_Data *sum, const WBSEER_SEERCoefficient_Output_Data *d)
{
    sum->O_T0 = d->O_T0; sum->O_TC = d->O_TC; sum->O_CR = d->O_CR;
    sum->O_Q0 += d->O_Q0; sum->O_QU += d->O_QU; sum->O_QC += d->O_QC; sum->O_QH += d->O_QH;
    sum->O_P += d->O_P; sum->O_I += d->O_I; sum->O_M += d->O_M; sum->O_VOL += d->O_VOL; sum->O_COS = 0.85;
    if (d->O_TH > sum->O_TH) sum->O_TH = d->O_TH;
    sum->O_E = sum->O_P > 0 ? sum->O_Q0 / sum->O_P : 0;
}

/* Seasonal efficiency over four load points: the compressors cycle at each point to meet the
   part load 100/74/47/21 % of the design capacity; SEER is the weighted capacity over the
   weighted power. */
EXPORT int WBSEER_SEERCoefficient(const uint8_t *inbuf, int32_t insize, uint8_t *buffer, int32_t *size)
{
    static const double load[4] = { 1.0, 0.74, 0.47, 0.21 };
    reader r = { inbuf, insize, 0 };
    WBSEER_SEERCoefficient_Input *in = calloc(1, sizeof *in);
    WBSEER_SEERCoefficient_Output *o = calloc(1, sizeof *o);
    read_WBSEER_SEERCoefficient_Input(&r, in);
    double volt = in->i_OV > 0 ? in->i_OV : 400, speed = (in->i_Freq == 2 || in->i_Freq == 4 ? 60 : 50) / 50.0;
    int nc[2] = { in->i_NC1 < 0 ? 0 : in->i_NC1 > 4 ? 4 : in->i_NC1, in->i_NC2 < 0 ? 0 : in->i_NC2 > 4 ? 4 : in->i_NC2 };
    char (*typs[2])[128] = { in->i_TypAry1, in->i_TypAry2 };
    double design = 0;
    for (int c = 0; c < 2; ++c)
        for (int k = 0; k < nc[c]; ++k)
            design += compressor_point(typs[c][k], in->i_Ref, in->i_T0Ary[0], in->i_TIAry[0] + in->i_DT, in->i_T0Ary[0] + 10, in->i_TLAry[0], speed, volt).q;
    double wq = 0, wp = 0;
    o->rows_o_MeanAry1 = o->rows_o_OpAry1 = nc[0]; o->rows_o_MeanAry2 = o->rows_o_OpAry2 = nc[1];
    o->cols_o_MeanAry1 = o->cols_o_MeanAry2 = 4; o->cols_o_OpAry1 = o->cols_o_OpAry2 = 7;
    o->n_o_MeanAryC = o->n_o_MeanAryC1 = o->n_o_MeanAryC2 = o->n_o_RTAry = 4;
    for (int p = 0; p < 4; ++p)
    {
        double t0 = in->i_T0Ary[p], tc = in->i_TIAry[p] + in->i_DT, full = 0;
        point pts[2][4];
        for (int c = 0; c < 2; ++c)
            for (int k = 0; k < nc[c]; ++k)
            {
                pts[c][k] = compressor_point(typs[c][k], in->i_Ref, t0, tc, t0 + 10, in->i_TLAry[p] < tc ? in->i_TLAry[p] : tc, speed, volt);
                full += pts[c][k].q;
            }
        double runtime = full > 0 ? fmin(100, load[p] * design / full * 100) : 0;
        o->o_RTAry[p] = runtime;
        for (int c = 0; c < 2; ++c)
            for (int k = 0; k < nc[c]; ++k)
            {
                WBSEER_SEERCoefficient_Output_Data d;
                memset(&d, 0, sizeof d);
                seer_data(&d, pts[c][k], t0, tc, 100, runtime);
                if (c == 0) { o->o_MeanAry1[k][p] = d; seer_add(&o->o_MeanAryC1[p], &d); }
                else { o->o_MeanAry2[k][p] = d; seer_add(&o->o_MeanAryC2[p], &d); }
                seer_add(&o->o_MeanAryC[p], &d);
                /* Running points: entry 2p-1 full load ("over"), 2p the off part ("below"). */
                WBSEER_SEERCoefficient_Output_Data over, below;
                memset(&over, 0, sizeof over); memset(&below, 0, sizeof below);
                seer_data(&over, pts[c][k], t0, tc, 100, 100);
                seer_data(&below, pts[c][k], t0, tc, 0, 0);
                int i_over = 2 * p - 1 < 0 ? 0 : 2 * p - 1, i_below = 2 * p;
                if (c == 0) { o->o_OpAry1[k][i_over] = over; if (i_below < 7) o->o_OpAry1[k][i_below] = below; }
                else { o->o_OpAry2[k][i_over] = over; if (i_below < 7) o->o_OpAry2[k][i_below] = below; }
            }
        wq += in->i_WFAry[p] * o->o_MeanAryC[p].O_Q0;
        wp += in->i_WFAry[p] * o->o_MeanAryC[p].O_P;
    }
    o->o_SEER = wp > 0 ? wq / wp : 0;
    o->result = design > 0 ? 0 : -2;
    snprintf(o->o_Err, sizeof o->o_Err, "%s", o->result == 0 ? "" : "No compressor of the circuits could be calculated");
    writer w = { buffer, *size, 0 };
    write_WBSEER_SEERCoefficient_Output(&w, o);
    int res = finish(&w, size, o->result);
    free(in); free(o);
    return res;
}

/* Load point weights and temperatures of the seasonal rating: outdoor (or cooling water, i_CH
   2) temperatures of points A-D; evaporating temperature of the application (i_M 1 medium, 2
   low temperature, else air conditioning). */
EXPORT int WBSEER_SEERConstants(WBSEER_SEERConstants_Input *in, uint8_t *buffer, int32_t *size)
{
    static const double weights[4] = { 0.03, 0.33, 0.41, 0.23 };
    static const double air[4] = { 35, 30, 25, 20 }, water[4] = { 30, 26, 22, 18 };
    double t0 = in->i_M == 1 ? -10 : in->i_M == 2 ? -35 : 5;
    WBSEER_SEERConstants_Output o;
    memset(&o, 0, sizeof o);
    o.n_o_WFAry = o.n_o_T0Ary = o.n_o_TIAry = 4;
    for (int p = 0; p < 4; ++p)
    {
        o.o_WFAry[p] = weights[p];
        o.o_T0Ary[p] = t0;
        o.o_TIAry[p] = in->i_CH == 2 ? water[p] : air[p];
    }
    writer w = { buffer, *size, 0 };
    write_WBSEER_SEERConstants_Output(&w, &o);
    return finish(&w, size, 0);
}

/* SEPR from the measured points A, B+/B-, C+/C-, D+/D- (capacity Q0 and power PE); part-load
   points lose i_DF of their efficiency in proportion to the capacity they lack. */
EXPORT int WBSEPR_SEPRCoefficient(const uint8_t *inbuf, int32_t insize, WBSEPR_SEPRCoefficient_Output *out)
{
    static const double weights[4] = { 0.09, 0.30, 0.38, 0.23 };
    reader r = { inbuf, insize, 0 };
    WBSEPR_SEPRCoefficient_Input in;
    memset(&in, 0, sizeof in);
    read_WBSEPR_SEPRCoefficient_Input(&r, &in);
    double q[4], e[4];
    q[0] = in.i_QPArray[0].Q0;
    e[0] = in.i_QPArray[0].PE > 0 ? in.i_QPArray[0].Q0 / in.i_QPArray[0].PE : 0;
    for (int p = 1; p < 4; ++p)
    {
        double qs = in.i_QPArray[2 * p - 1].Q0 + in.i_QPArray[2 * p].Q0, ps = in.i_QPArray[2 * p - 1].PE + in.i_QPArray[2 * p].PE;
        q[p] = qs / 2;
        e[p] = ps > 0 ? qs / ps : 0;
    }
    if (q[0] <= 0 || e[0] <= 0) { out->result = -1; return out->result; }
    double wq = 0, wp = 0;
    for (int p = 0; p < 4; ++p)
    {
        double ratio = q[p] / q[0];
        double eff = e[p] * (1 - in.i_DF * (1 - fmin(1, ratio)));
        if (eff > 0) { wq += weights[p] * q[p]; wp += weights[p] * q[p] / eff; }
    }
    out->o_PA = in.i_QPArray[0].PE;
    out->o_EA = e[0]; out->o_EB = e[1]; out->o_EC = e[2]; out->o_ED = e[3];
    out->o_QRB = q[1] / q[0]; out->o_QRC = q[2] / q[0]; out->o_QRD = q[3] / q[0];
    out->o_SEPR = wp > 0 ? wq / wp : 0;
    out->result = 0;
    return 0;
}

/* ---- frequency inverters ---- */

static const int fi_ratings[] = { 6, 9, 13, 18, 25, 32, 40, 50, 65, 80, 110, 150, 180, 220 };

/* Current a frequency inverter can deliver at the ambient temperature (2 %/K above 40 degC) and
   altitude (1 % per 100 m above 1000 m). */
static double fi_derating(double tamb, double altitude)
{
    double d = 1.0;
    if (tamb > 40) d -= 0.02 * (tamb - 40);
    if (altitude > 1000) d -= 0.01 * (altitude - 1000) / 100.0;
    return d < 0.3 ? 0.3 : d;
}

EXPORT int EFI_Design(const uint8_t *inbuf, int32_t insize, EFI_Design_Output *out)
{
    reader r = { inbuf, insize, 0 };
    EFI_Design_Input in;
    memset(&in, 0, sizeof in);
    read_EFI_Design_Input(&r, &in);
    double hz = in.i_Data.i_FCF > 0 ? in.i_Data.i_FCF : 50;
    double volt = in.i_FCV > 0 ? in.i_FCV : (in.i_Data.i_OV > 0 ? in.i_Data.i_OV : 400);
    point pt = compressor_point(in.i_Data.i_CTyp, in.i_Ref, in.i_T0, in.i_TC, in.i_TS > in.i_T0 ? in.i_TS : in.i_T0 + 10, in.i_TL, hz / 50.0, volt);
    if (pt.p <= 0) { out->result = -2; bstr_set(&out->o_Err, "Compressor type not found"); return out->result; }
    double ie = in.i_Data.i_Ie > 0 ? in.i_Data.i_Ie : pt.i;
    double pe = in.i_Data.i_Pe > 0 ? in.i_Data.i_Pe : pt.p;
    double need = ie * 1.1 / fi_derating(in.i_Tamb, in.i_Altitude);
    int rating = 0;
    for (size_t k = 0; k < sizeof fi_ratings / sizeof fi_ratings[0]; ++k)
        if (fi_ratings[k] >= need) { rating = fi_ratings[k]; break; }
    char name[64];
    snprintf(name, sizeof name, "FI-%dA-IP%d", rating, in.i_EC > 0 ? in.i_EC : 20);
    out->o_Pe = pe;
    out->o_Ie = ie;
    out->o_Se = sqrt(3.0) * volt * ie / 1000.0;
    bstr_set(&out->o_FITyp, rating > 0 ? name : "");
    out->o_Hint1 = in.i_Tamb > 40 ? 1 : 0;
    out->o_Hint2 = in.i_Altitude > 1000 ? 1 : 0;
    out->o_Hint3 = 0;
    out->result = rating > 0 ? 0 : -3;
    bstr_set(&out->o_Err, rating > 0 ? "" : "No frequency inverter large enough");
    return out->result;
}

/* The part of the envelope the inverter's current allows: for evaporating temperatures from
   -30 to 10 degC the highest condensing temperature (up to 70 degC) at which the compressor
   current stays within i_WC. */
EXPORT int EFI_LimitRestriction(EFI_LimitRestriction_Input *in, uint8_t *buffer, int32_t *size)
{
    char typ[128], ref[64];
    bstr_get(in->i_CTyp, typ, sizeof typ);
    bstr_get(in->i_Ref, ref, sizeof ref);
    EFI_LimitRestriction_Output o;
    memset(&o, 0, sizeof o);
    double hz = in->i_FCF > 0 ? in->i_FCF : 50, volt = in->i_FCV > 0 ? in->i_FCV : (in->i_OV > 0 ? in->i_OV : 400);
    double limit = in->i_WC * fi_derating(in->i_Tamb, in->i_Altitude);
    if (displacement(typ) <= 0 || limit <= 0) { *size = 0; return -2; }
    o.rows_o_Restr = 8; o.cols_o_Restr = 2;
    for (int k = 0; k < 8; ++k)
    {
        double t0 = -30 + 40.0 * k / 7.0, tc = 70;
        while (tc > 20 && compressor_point(typ, ref, t0, tc, t0 + 10, tc, hz / 50.0, volt).i > limit) tc -= 0.5;
        o.o_Restr[k][0] = t0;
        o.o_Restr[k][1] = tc;
        if (tc < 70) o.o_HintLimit = 1;
    }
    o.o_Hint1 = o.o_HintLimit;
    o.result = 0;
    writer w = { buffer, *size, 0 };
    write_EFI_LimitRestriction_Output(&w, &o);
    return finish(&w, size, 0);
}

/* ---- CO2 systems ---- */

static double co2_pressure(double t) { refrigerant f = ref_of("R744"); return p_sat(&f, t); }
static double co2_opt_pressure(double tgc) { return fmax(co2_pressure(fmin(tgc, 30.9)), 2.7 * tgc - 6.1); }
static double co2_h_vapour(double t) { return 430 + 0.9 * t; }
static double co2_h_liquid(double t) { return 200 + 2.5 * t; }

/* Heat recovery exchangers in series on the discharge gas: each takes its capacity out of the
   refrigerant (vapour cp 2.5 kJ/(kg K)) and heats its fluid from inlet to outlet. */
EXPORT int HeatRecovery_Design(const uint8_t *inbuf, int32_t insize, uint8_t *buffer, int32_t *size)
{
    reader r = { inbuf, insize, 0 };
    HeatRecovery_Design_Input in;
    HeatRecovery_Design_Output *o = calloc(1, sizeof *o);
    memset(&in, 0, sizeof in);
    read_HeatRecovery_Design_Input(&r, &in);
    double t = in.i_RefrInTemperature, m = in.i_RefrMassflow / 3600.0, cp = 2.5, h = 0;
    int n = in.i_NoHX < 0 ? 0 : in.i_NoHX > 3 ? 3 : in.i_NoHX;
    o->result = m > 0 ? 0 : -1;
    for (int k = 0; k < n && o->result == 0; ++k)
    {
        HeatRecovery_Design_Input_HX *x = &in.i_Array[k];
        HeatRecovery_Design_Output_HX *y = &o->o_HXArray[o->n_o_HXArray++];
        double q = x->i_Capacity, dtf = x->i_FluidOutTemperature - x->i_FluidInTemperature;
        double cpf = x->i_FluidSpecHeatCapacity > 0 ? x->i_FluidSpecHeatCapacity : 4.19;
        double tout = t - q / (m * cp);
        y->o_RefrOutTemperature = tout;
        y->o_FluidMassflow = dtf > 0 ? q / (cpf * dtf) * 3600.0 : 0;
        y->o_DeltaT1 = t - x->i_FluidOutTemperature;
        y->o_DeltaT2 = tout - x->i_FluidInTemperature;
        y->o_PinchPoint = fmin(y->o_DeltaT1, y->o_DeltaT2);
        y->o_LogDeltaT = (y->o_DeltaT1 > 0 && y->o_DeltaT2 > 0 && fabs(y->o_DeltaT1 - y->o_DeltaT2) > 1e-6)
            ? (y->o_DeltaT1 - y->o_DeltaT2) / log(y->o_DeltaT1 / y->o_DeltaT2) : y->o_DeltaT1;
        y->n_o_RefrThCurve = y->n_o_FluidThCurve = 10;
        for (int i = 0; i < 10; ++i)
        {
            double a = q * i / 10.0, b = q * (i + 1) / 10.0;
            y->o_RefrThCurve[i].o_H1 = h + a; y->o_RefrThCurve[i].o_T1 = t - a / (m * cp);
            y->o_RefrThCurve[i].o_H2 = h + b; y->o_RefrThCurve[i].o_T2 = t - b / (m * cp);
            y->o_FluidThCurve[i].o_H1 = h + a; y->o_FluidThCurve[i].o_T1 = x->i_FluidOutTemperature - dtf * a / q;
            y->o_FluidThCurve[i].o_H2 = h + b; y->o_FluidThCurve[i].o_T2 = x->i_FluidOutTemperature - dtf * b / q;
        }
        if (y->o_PinchPoint < x->i_MinPinchPoint) { o->result = -4; o->o_Err2 = k + 1; }
        h += q;
        t = tout;
    }
    writer w = { buffer, *size, 0 };
    write_HeatRecovery_Design_Output(&w, o);
    int res = finish(&w, size, o->result);
    free(o);
    return res;
}

static void co2_sp(CO2CALC_CO2Booster_OutData *d, int nr1, int nr2, double p1, double t1, double h1, double p2, double t2, double h2, const char *text)
{
    if (d->n_SP >= 16) return;
    CO2CALC_CO2BoosterDesign_SP *s = &d->SP[d->n_SP++];
    s->Nr1 = nr1; s->Nr2 = nr2; s->P1 = p1; s->T1 = t1; s->H1 = h1; s->P2 = p2; s->T2 = t2; s->H2 = h2;
    snprintf(s->Text, sizeof s->Text, "%s", text);
}

/* Booster system: stage 0 low temperature (discharging to the medium pressure), stage 1 medium
   temperature and stage 2 parallel compression of the flash gas (both discharging to the gas
   cooler at i_PHP, or the optimum pressure of the gas cooler outlet temperature). */
EXPORT int CO2CALC_CO2BoosterDesign(const uint8_t *inbuf, int32_t insize, uint8_t *buffer, int32_t *size)
{
    reader r = { inbuf, insize, 0 };
    CO2CALC_CO2BoosterDesign_Input in;
    CO2CALC_CO2BoosterDesign_Output *o = calloc(1, sizeof *o);
    memset(&in, 0, sizeof in);
    read_CO2CALC_CO2BoosterDesign_Input(&r, &in);
    double php = in.i_PHP > 0 ? in.i_PHP : co2_opt_pressure(in.i_TGC);
    double pmp = in.i_PMP > 0 ? in.i_PMP : co2_pressure(in.i_Stage[1].i_T0);
    double t_mp = co2_temperature(pmp);
    double q_tot = 0, p_tot = 0;
    o->n_o_Data = 3;
    for (int s = 0; s < 3; ++s)
    {
        CO2CALC_CO2BoosterDesign_Input_Stage *st = &in.i_Stage[s];
        CO2CALC_CO2Booster_OutData *d = &o->o_Data[s];
        if (!st->i_Enabled || st->i_NC <= 0) continue;
        double t0 = s == 2 ? t_mp : st->i_T0;
        double tc_equiv = co2_temperature(s == 0 ? pmp : fmin(php, 73.0));
        if (s != 0 && php > 73.0) tc_equiv = in.i_TGC;
        d->NC = st->i_NC;
        for (int k = 0; k < st->i_NC && d->n_CompData < 16; ++k)
        {
            double speed = st->i_FCF > 0 ? st->i_FCF / 50.0 : 1.0;
            point pt = compressor_point(st->i_Typ, "R744", t0, tc_equiv, st->i_TS > t0 ? st->i_TS : t0 + 10, in.i_TGC, speed, 400);
            CO2CALC_CO2Booster_CompData *c = &d->CompData[d->n_CompData++];
            snprintf(c->Typ, sizeof c->Typ, "%s", st->i_Typ);
            snprintf(c->VR, sizeof c->VR, "380-420V/3/50Hz");
            c->Part = 1.0 / st->i_NC; c->QC = pt.q; c->QU = pt.q; c->P = pt.p; c->I = pt.i; c->EN = pt.cop;
            c->M = pt.m; c->VG = pt.vg; c->TH = pt.th; c->TS = st->i_TS > t0 ? st->i_TS : t0 + 10;
            c->FCF = (int)lround(speed * 50); c->FCFmin = st->i_FCF > 0 ? 25 : c->FCF; c->FCFmax = st->i_FCF > 0 ? 70 : c->FCF;
            c->hint1 = pt.th > 140 ? 1 : 0;
            d->QC += pt.q; d->QU += pt.q; d->P += pt.p; d->I += pt.i; d->M += pt.m;
            if (pt.th > d->TH) d->TH = pt.th;
            d->TS = c->TS;
        }
        d->E = d->P > 0 ? d->QC / d->P : 0;
        d->Part = 1.0;
        d->MEvap = s == 2 ? 0 : d->M;
        d->MCond = s == 0 ? 0 : d->M;
        d->MFG = s == 2 ? d->M : 0;
        d->PC = s == 0 ? pmp : php;
        double p0 = co2_pressure(t0), pc = d->PC;
        co2_sp(d, 1, 0, p0, t0, co2_h_vapour(t0), p0, d->TS, co2_h_vapour(d->TS), "SP_EVAP_OUT");
        co2_sp(d, 2, 0, pc, d->TH, co2_h_vapour(d->TH), pc, d->TH, co2_h_vapour(d->TH), "SP_COMPR_OUT");
        co2_sp(d, 3, 0, php, in.i_TGC, co2_h_liquid(in.i_TGC), php, in.i_TGC, co2_h_liquid(in.i_TGC), "SP_GC_OUT");
        co2_sp(d, 24, 0, pmp, t_mp, co2_h_liquid(t_mp), pmp, t_mp, co2_h_vapour(t_mp), "SP_RECEIVER");
        if (s != 2) q_tot += d->QC;
        p_tot += d->P;
    }
    o->o_E = p_tot > 0 ? q_tot / p_tot : 0;
    o->result = p_tot > 0 ? 0 : -2;
    o->o_Err2 = o->result == 0 ? 0 : -1;
    snprintf(o->o_Err, sizeof o->o_Err, "%s", o->result == 0 ? "" : "No compressor stage could be calculated");
    writer w = { buffer, *size, 0 };
    write_CO2CALC_CO2BoosterDesign_Output(&w, o);
    int res = finish(&w, size, o->result);
    free(o);
    return res;
}

/* Transcritical cycle at the optimum high pressure of the gas cooler outlet temperature. */
EXPORT int CO2CALC_GustavLorentzen(const uint8_t *inbuf, int32_t insize, uint8_t *buffer, int32_t *size)
{
    reader r = { inbuf, insize, 0 };
    CO2CALC_GustavLorentzen_Input in;
    CO2CALC_GustavLorentzen_Output o;
    memset(&in, 0, sizeof in); memset(&o, 0, sizeof o);
    read_CO2CALC_GustavLorentzen_Input(&r, &in);
    o.o_PHPopt = in.i_PHP > 0 ? in.i_PHP : co2_opt_pressure(in.i_TGC);
    double dh = co2_h_vapour(in.i_T0 + 10) - co2_h_liquid(in.i_TGC);
    double lift = in.i_TGC + 5 - in.i_T0;
    o.o_COP = lift > 0 ? 0.45 * (in.i_T0 + 273.15) / lift : 0;
    o.o_P = o.o_COP > 0 ? in.i_Q / o.o_COP : 0;
    o.o_M = dh > 0 ? in.i_Q / dh * 3600.0 : 0;
    o.result = dh > 0 && lift > 0 ? 0 : -1;
    snprintf(o.o_Err, sizeof o.o_Err, "%s", o.result == 0 ? "" : "Gas cooler outlet below evaporation");
    writer w = { buffer, *size, 0 };
    write_CO2CALC_GustavLorentzen_Output(&w, &o);
    return finish(&w, size, o.result);
}

/* ---- condensing units ---- */

/* Condensing temperature of an air-cooled condenser: 12 K above the ambient (condensing units and
   air-cooled packs). */
static double air_cooled_tc(double ambient) { return ambient + 12; }

/* Condensing unit: compressor plus an air-cooled condenser whose condensing temperature follows from
   the ambient i_TC (the fan power is 4 % of the compressor's). */
EXPORT int LH_Design(LH_Design_Input *in, uint8_t *buffer, int32_t *size)
{
    names n = names_of(in->i_Typ, in->i_Ref);
    double speed = speed_of(in->i_FI, in->i_FCF, in->i_NET, in->i_CR);
    LH_Design_Output *o = calloc(1, sizeof *o);
    double tc = air_cooled_tc(in->i_TC);
    point pt = select_point("LH", in->i_Flags, in->i_Serie, in->i_Q, &n, in->i_T0, tc, in->i_TS, in->i_TL, speed, in->i_OV > 0 ? in->i_OV : 400);
    if (pt.q > 0)
    {
        LH_Design_OutputData *d = &o->o_Data[o->n_o_Data++];
        char vr[64];
        snprintf(d->o_Typ, sizeof d->o_Typ, "%s", n.typ);
        d->o_Op = in->i_OP; d->o_Net = in->i_NET > 0 ? in->i_NET : type_motor_number(n.typ, 1);
        d->o_DS = in->i_DS > 0 ? in->i_DS : 1; d->o_OV = in->i_OV > 0 ? in->i_OV : 400;
        motor_code(d->o_MC, d->o_Net, d->o_DS);
        voltage_range(vr, d->o_OV, d->o_Net);
        snprintf(d->o_VR, sizeof d->o_VR, "%s", vr);
        d->o_Q = pt.q; d->o_QU = pt.q; d->o_QC = pt.qh; d->o_P = pt.p * 1.04; d->o_I = pt.i * 1.04; d->o_PF = 0.04 * pt.p;
        d->o_M = pt.m; d->o_TC = tc; d->o_DT = tc - in->i_TC; d->o_DTU = pt.qh / (0.6 * displacement(n.typ));
        d->o_FCF = (int)lround(speed * 50); d->o_FCFmin = in->i_FI != 0 ? 25 : d->o_FCF; d->o_FCFmax = in->i_FI != 0 ? 70 : d->o_FCF;
        d->o_Qmin = pt.q * d->o_FCFmin / (speed * 50); d->o_Qmax = pt.q * d->o_FCFmax / (speed * 50);
        o->o_Hint1 = pt.th > 130 ? 1 : 0;
    }
    o->result = pt.q > 0 ? 0 : -2;
    snprintf(o->o_Err, sizeof o->o_Err, "%s", o->result == 0 ? "" : "Compressor type not found");
    writer w = { buffer, *size, 0 };
    write_LH_Design_Output(&w, o);
    int res = finish(&w, size, o->result);
    free(o);
    return res;
}

EXPORT int LLSH_Design(LLSH_Design_Input *in, uint8_t *buffer, int32_t *size)
{
    names n = names_of(in->i_Typ, in->i_Ref);
    LLSH_Design_Output *o = calloc(1, sizeof *o);
    double tc = air_cooled_tc(in->i_TC);
    point pt = select_point("LLSH", in->i_Flags, in->i_Serie, in->i_Q, &n, in->i_T0, tc, in->i_TS, in->i_TL, speed_of(0, 0, in->i_NET, 0), in->i_OV > 0 ? in->i_OV : 400);
    if (pt.q > 0)
    {
        LLSH_Design_OutputData *d = &o->o_Data[o->n_o_Data++];
        char vr[64];
        snprintf(d->o_Typ, sizeof d->o_Typ, "%s", n.typ);
        d->o_Op = in->i_OP; d->o_Net = in->i_NET > 0 ? in->i_NET : type_motor_number(n.typ, 1);
        d->o_DS = in->i_DS > 0 ? in->i_DS : 1; d->o_OV = in->i_OV > 0 ? in->i_OV : 400;
        motor_code(d->o_MC, d->o_Net, d->o_DS);
        voltage_range(vr, d->o_OV, d->o_Net);
        snprintf(d->o_VR, sizeof d->o_VR, "%s", vr);
        d->o_Q = pt.q; d->o_QU = pt.q; d->o_P = pt.p * 1.04; d->o_I = pt.i * 1.04;
        d->o_ML = pt.m; d->o_MH = pt.m * 1.15; d->o_TC = tc;
        d->o_DT = tc - in->i_TC; d->o_DTU = pt.qh / (0.6 * displacement(n.typ));
        o->o_Hint1 = pt.th > 130 ? 1 : 0;
    }
    o->result = pt.q > 0 ? 0 : -2;
    snprintf(o->o_Err, sizeof o->o_Err, "%s", o->result == 0 ? "" : "Compressor type not found");
    writer w = { buffer, *size, 0 };
    write_LLSH_Design_Output(&w, o);
    int res = finish(&w, size, o->result);
    free(o);
    return res;
}

/* ---- water-cooled condensers: tube area from the type (0.4 m2 per digit sum), U 1.2 kW/(m2 K)
   less fouling, water speed from the flow through 20 tubes of 12 mm per pass ---- */

static double lwv_area(const char *typ) { return 0.4 * (displacement(typ) - 4.0) / 3.0 + 0.5; }
static double lwv_lmtd(double tc, double twe, double twa)
{
    double a = tc - twe, b = tc - twa;
    if (a <= 0 || b <= 0) return 0;
    return fabs(a - b) < 1e-6 ? a : (a - b) / log(a / b);
}
static double lwv_speed(double vol_m3h, int passes) { return vol_m3h / 3600.0 / (20.0 / passes * 3.14159 * 0.006 * 0.006); }

/* Water flow of a condenser at the design water speed of 1.5 m/s in the tubes of one pass, m3/h. */
static double lwv_design_flow(void) { return 1.5 / lwv_speed(1.0, 1); }

/* Condenser capacity of a type at one pass count and outlet temperature, kW. */
static double lwv_capacity(const char *typ, double u, int pass, double tc, double twe, double twa)
{
    return u * (1 + 0.1 * (pass - 1)) * lwv_area(typ) * lwv_lmtd(tc, twe, twa);
}

EXPORT int LWV_Design(LWV_Design_Input *in, uint8_t *buffer, int32_t *size)
{
    char typ[128];
    bstr_get(in->i_Typ, typ, sizeof typ);
    LWV_Design_Output o;
    memset(&o, 0, sizeof o);
    /* An outlet temperature of 0 is the volume-flow mode: the outlet temperature follows from the
       heat and the design water flow. */
    double twa = in->i_TWA != 0 ? in->i_TWA : in->i_TWE + in->i_QC * 3.6 / (4.19 * lwv_design_flow());
    double dt = twa - in->i_TWE;
    double u = 1.0 / (1.0 / 1.2 + fmax(0, in->i_Fouling) * 1000);
    int top = in->i_Pass > 0 ? in->i_Pass : 4;
    /* Capacity mode (i_Flags bit 2): the smallest condenser that transfers the heat at the most
       passes asked for, the largest when none does. Else the given type, when it is known. */
    if (in->i_Flags & 2)
    {
        const char *chosen = NULL;
        double best = 0;
        for (int k = 0; k < KNOWN_TYPES; ++k)
        {
            if (strcmp(known_types[k].call, "LWV") != 0) continue;
            double q = lwv_capacity(known_types[k].typ, u, top, in->i_TC, in->i_TWE, twa);
            int meets = q >= in->i_QC, best_meets = chosen && best >= in->i_QC;
            if (!chosen || (meets && (!best_meets || q < best)) || (!meets && !best_meets && q > best))
            {
                best = q;
                chosen = known_types[k].typ;
            }
        }
        snprintf(typ, sizeof typ, "%s", chosen ? chosen : "");
    }
    else if (!known_type_of("LWV", typ))
        typ[0] = 0;
    if (typ[0] && dt > 0)
        for (int pass = 1; pass <= 4; ++pass)
        {
            if (in->i_Pass > 0 && pass != in->i_Pass) continue;
            LWV_Design_OutputData *d = &o.o_Data[o.n_o_Data++];
            snprintf(d->o_Typ, sizeof d->o_Typ, "%s", typ);
            d->o_Pass = pass;
            d->o_VI = in->i_QC / (4.19 * dt) * 3.6;
            d->o_WI = lwv_speed(d->o_VI, pass);
            /* The heat condensed: the heat asked for, as far as the condenser transfers it. */
            d->o_QC = fmin(in->i_QC, lwv_capacity(typ, u, pass, in->i_TC, in->i_TWE, twa));
            d->o_TC = in->i_TC;
            d->o_TWA = twa;
            d->o_DP = 8.0 * pass * d->o_WI * d->o_WI;
        }
    o.result = o.n_o_Data > 0 ? 0 : -2;
    snprintf(o.o_Err, sizeof o.o_Err, "%s", o.result == 0 ? "" : typ[0] ? "No condenser for these water temperatures" : "Condenser type not found");
    writer w = { buffer, *size, 0 };
    write_LWV_Design_Output(&w, &o);
    return finish(&w, size, o.result);
}

EXPORT int LWV_CapacityCheck(LWV_CapacityCheck_Input *in, LWV_CapacityCheck_Output *out)
{
    char typ[128];
    bstr_get(in->i_Typ, typ, sizeof typ);
    out->o_QWmax = 1.2 * lwv_area(typ) * lwv_lmtd(in->i_TC, in->i_TWE, in->i_TWA);
    out->result = out->o_QWmax > 0 ? 0 : -1;
    return out->result;
}

EXPORT int LWV_VolflowCheck(LWV_VolflowCheck_Input *in, LWV_VolflowCheck_Output *out)
{
    double dt = in->i_TWA - in->i_TWE;
    double vol = dt > 0 ? in->i_QC / (4.19 * dt) * 3.6 : 0;
    double per_ms = lwv_speed(1.0, 1);
    out->o_Volmin = 0.5 / per_ms;
    out->o_Volmax = 2.5 / per_ms;
    out->o_Vmax = lwv_speed(vol, 1);
    out->result = vol > 0 && vol >= out->o_Volmin && vol <= out->o_Volmax ? 0 : -1;
    return out->result;
}

/* ---- receivers, accessories ---- */

/* Receiver sized to hold the charge of the system (3 kg per kW at the liquid density, 1.1 kg/l)
   at the given fill degree. */
EXPORT int RECEIV_Design(RECEIV_Design_Input *in, uint8_t *buffer, int32_t *size)
{
    static const double volumes[] = { 4, 6, 10, 16, 25, 40, 63, 100 };
    RECEIV_Design_Output o;
    memset(&o, 0, sizeof o);
    double fill = in->i_Fill > 0 && in->i_Fill < 100 ? in->i_Fill : 80;
    double charge = 3.0 * in->i_Q;
    double need = charge / 1.1 / (fill / 100.0);
    for (size_t k = 0; k < sizeof volumes / sizeof volumes[0] && o.n_o_Data < 3; ++k)
    {
        if (volumes[k] < need) continue;
        RECEIV_Design_OutputData *d = &o.o_Data[o.n_o_Data++];
        snprintf(d->o_Typ, sizeof d->o_Typ, "F%d", (int)volumes[k]);
        d->o_Vol = volumes[k];
        d->o_Charge = charge;
        d->o_Fill = charge / 1.1 / volumes[k] * 100;
    }
    o.result = o.n_o_Data > 0 ? 0 : -2;
    writer w = { buffer, *size, 0 };
    write_RECEIV_Design_Output(&w, &o);
    return finish(&w, size, o.result);
}

/* Suction accumulator / pump: sized on the suction volume flow of the capacity. */
static void accessory(BSTR typb, BSTR refb, double q, double t0, double tc, const char *prefix, int *result, BSTR *otyp, double *oq, double *op, double *odp, BSTR *err)
{
    char ref[64], name[64];
    bstr_get(refb, ref, sizeof ref);
    refrigerant f = ref_of(ref);
    double p0 = p_sat(&f, t0);
    double vol = q > 0 ? q / fmax(10, f.latent - f.cpl * (tc - t0)) / (p0 * 100 / (f.r * (t0 + 283.15))) * 3600 : 0;
    int size = (int)ceil(vol / 5.0);
    snprintf(name, sizeof name, "%s%d", prefix, size);
    bstr_set(otyp, size > 0 ? name : "");
    *oq = q;
    *op = 0.01 * q;
    *odp = vol > 0 ? 0.02 * vol / size : 0;
    *result = size > 0 ? 0 : -1;
    bstr_set(err, size > 0 ? "" : "No capacity given");
}

EXPORT int PACC_PCPDesign(PACC_PCPDesign_Input *in, PACC_PCPDesign_Output *out)
{
    accessory(in->i_Typ, in->i_Ref, in->i_Q, in->i_T0, in->i_TC, "PCP", &out->result, &out->o_Typ, &out->o_Q, &out->o_P, &out->o_DP, &out->o_Err);
    return out->result;
}

EXPORT int SACC_CPDesign(SACC_CPDesign_Input *in, SACC_CPDesign_Output *out)
{
    accessory(in->i_Typ, in->i_Ref, in->i_Q, in->i_T0, in->i_TC, "CP", &out->result, &out->o_Typ, &out->o_Q, &out->o_P, &out->o_DP, &out->o_Err);
    return out->result;
}

/* Oil coolers: each compressor's oil heat (i_QOL kW) cooled from i_TOL + 20 K to i_TOL; oil
   flow from the swept volume flow i_OV; air (A) or water (W, 25 degC in, 5 K rise). */
#define OIL_COOLER(NAME, KIND)                                                                     \
    EXPORT int NAME(const uint8_t *inbuf, int32_t insize, uint8_t *buffer, int32_t *size)          \
    {                                                                                             \
        reader r = { inbuf, insize, 0 };                                                          \
        NAME##_Input in;                                                                          \
        NAME##_Output o;                                                                          \
        memset(&in, 0, sizeof in); memset(&o, 0, sizeof o);                                       \
        read_##NAME##_Input(&r, &in);                                                             \
        for (int k = 0; k < 10 && o.n_o_TData < 16; ++k)                                          \
        {                                                                                         \
            if (!in.i_TTyp[k].i_Typ[0]) continue;                                                 \
            NAME##_Output_Data *d = &o.o_TData[o.n_o_TData++];                                    \
            double q = in.i_TTyp[k].i_QOL * (in.i_TTyp[k].i_NTyp > 0 ? 1.0 / in.i_TTyp[k].i_NTyp : 1.0); \
            int size = (int)ceil(q / 2.0);                                                        \
            snprintf(d->o_Typ, sizeof d->o_Typ, "OC%c%d", KIND, size);                            \
            d->o_NTyp = in.i_TTyp[k].i_NTyp > 0 ? in.i_TTyp[k].i_NTyp : 1;                         \
            d->o_QOL = q; d->o_QOD = size * 2.0;                                                  \
            d->o_OV = 0.03 * in.i_TTyp[k].i_OV; d->o_OVD = d->o_OV * 1.2;                         \
            d->o_TOilout = in.i_TTyp[k].i_TOL;                                                    \
            d->o_DP = 0.5 * d->o_OV * d->o_OV;                                                    \
            d->o_Pass = size > 4 ? 2 : 1;                                                         \
            if (KIND == 'W')                                                                      \
            {                                                                                     \
                d->o_VI = q / (4.19 * 5) * 3.6; d->o_TWO = 30;                                    \
                d->o_Vwatermin = d->o_VI * 0.5; d->o_Vwatermax = d->o_VI * 2;                     \
                d->o_DPwater = 0.3 * d->o_VI * d->o_VI;                                           \
            }                                                                                     \
            d->o_Err = q > 0 && in.i_TTyp[k].i_TOL > 0 ? 0 : -1;                                  \
        }                                                                                         \
        o.o_Total = in.i_Com ? (o.n_o_TData > 0 ? 1 : 0) : o.n_o_TData;                           \
        o.result = o.n_o_TData > 0 ? 0 : -2;                                                      \
        writer w = { buffer, *size, 0 };                                                          \
        write_##NAME##_Output(&w, &o);                                                            \
        return finish(&w, size, o.result);                                                        \
    }

OIL_COOLER(SACC_OCADesign, 'A')
OIL_COOLER(SACC_OCWDesign, 'W')

/* Oil separator sized on the discharge volume flow (mass flow at the discharge density). */
EXPORT int SACC_OSDesign(const uint8_t *inbuf, int32_t insize, SACC_OSDesign_Output *out)
{
    reader r = { inbuf, insize, 0 };
    SACC_OSDesign_Input in;
    memset(&in, 0, sizeof in);
    read_SACC_OSDesign_Input(&r, &in);
    refrigerant f = ref_of(in.i_Ref);
    double pc = p_sat(&f, in.i_TC);
    double vol = in.i_M / (pc * 100 / (f.r * (in.i_TC + 303.15)));
    int size = (int)ceil(vol / 10.0);
    char name[32];
    snprintf(name, sizeof name, "OS%d", size);
    bstr_set(&out->o_Typ, size > 0 ? name : "");
    out->o_DP = size > 0 ? 0.05 * vol / size : 0;
    out->o_Eff = size > 0 ? 99.0 - 2.0 * vol / (size * 10.0) : 0;
    out->result = size > 0 ? 0 : -1;
    bstr_set(&out->o_Err, size > 0 ? "" : "No mass flow given");
    return out->result;
}

/* ---- air-cooled packs ---- */

EXPORT int SACP_Design(const uint8_t *inbuf, int32_t insize, uint8_t *buffer, int32_t *size)
{
    reader r = { inbuf, insize, 0 };
    SACP_Design_Input in;
    SACP_Design_Output *o = calloc(1, sizeof *o);
    memset(&in, 0, sizeof in);
    read_SACP_Design_Input(&r, &in);
    double tc = in.i_TC > in.i_TAmb ? in.i_TC : air_cooled_tc(in.i_TAmb);
    double hz = in.i_Freq == 2 || in.i_Freq == 4 ? 60 : 50;
    point one = compressor_point(in.i_Typ, in.i_Ref, in.i_T0, tc, in.i_TS, in.i_TL, hz / 50.0, in.i_OV > 0 ? in.i_OV : 400);
    motor m = motor_data(type_motor_number(in.i_Typ, in.i_Freq), in.i_OV > 0 ? in.i_OV : 400);
    /* Packs of 2 to 6 compressors (or i_NC); without i_NC a pack is listed once it reaches the
       capacity asked for. The fans of the air-cooled condenser take 6 % of the compressor power. */
    int from = in.i_NC > 0 ? in.i_NC : 2, to = in.i_NC > 0 ? in.i_NC : 6;
    for (int nc = from; nc <= to && o->n_o_TData < 16 && one.q > 0; ++nc)
    {
        double q = nc * one.q;
        if (in.i_Q > 0 && q < in.i_Q && in.i_NC <= 0) continue;
        SACP_Design_Output_Data *d = &o->o_TData[o->n_o_TData++];
        d->o_NumCompressor = nc;
        for (int k = 0; k < nc && d->n_o_CompressorConfig < 16; ++k)
        {
            SACP_Design_Output_CompressorConfig *c = &d->o_CompressorConfig[d->n_o_CompressorConfig++];
            snprintf(c->i_Compressor, sizeof c->i_Compressor, "%s", in.i_Typ);
            c->i_MotorSize = m.pn;
            c->i_Speed = m.speed;
            c->i_VSD = k == 0 ? 1 : 0;
        }
        SACP_Design_Output_PerformanceData *pd = &d->o_PerformanceData;
        snprintf(pd->o_Typ, sizeof pd->o_Typ, "%dx %s", nc, in.i_Typ);
        pd->o_Q0 = q; pd->o_QU = q; pd->o_QC = nc * one.qh; pd->o_QH = nc * one.qh;
        pd->o_PwR = nc * one.p * 1.06; pd->o_COPw = q / pd->o_PwR;
        pd->o_MHD = nc * one.m; pd->o_MND = nc * one.m;
        pd->o_TE = in.i_T0; pd->o_TL = in.i_TL < tc && in.i_TL > -100 ? in.i_TL : tc; pd->o_TCout = tc;
        pd->o_THcool = one.th - 20; pd->o_QA = 0.1 * nc * one.p; pd->o_VOL = 0.02 * nc * one.vg; pd->o_TOL = in.i_TAmb + 15;
        SACP_Design_Output_OilCoolerData *oc = &d->o_OilCoolerData;
        snprintf(oc->o_Type, sizeof oc->o_Type, "OCA%d", (int)ceil(pd->o_QA / 2.0));
        oc->o_Capacity = ceil(pd->o_QA / 2.0) * 2.0; oc->o_Load = pd->o_QA / oc->o_Capacity * 100;
        oc->o_OilInletTemp = pd->o_TOL + 20; oc->o_OilOutletTemp = pd->o_TOL; oc->o_OilVolumeFlow = pd->o_VOL;
        oc->o_CoolantInletTemp = in.i_TAmb; oc->o_CoolantOutletTemp = in.i_TAmb + 8;
        oc->o_CoolantVolumeFlow = pd->o_QA / (1.2 * 1.0 * 8) * 3600; oc->o_CoolantPressureDrop = 0.0001 * oc->o_CoolantVolumeFlow;
        SACP_Design_Output_OilSeparatorData *os = &d->o_OilSeparatorData;
        snprintf(os->o_Typ, sizeof os->o_Typ, "OS%d", (int)ceil(pd->o_MHD / 500.0));
        os->o_Load = pd->o_MHD / (ceil(pd->o_MHD / 500.0) * 500.0) * 100;
        os->o_OilVolume = 2.0 * ceil(pd->o_MHD / 500.0);
        d->o_Hint1 = one.th > 130 ? 1 : 0;
        d->o_Error = 0;
    }
    o->O_NResults = o->n_o_TData;
    o->result = o->n_o_TData > 0 ? 0 : -2;
    writer w = { buffer, *size, 0 };
    write_SACP_Design_Output(&w, o);
    int res = finish(&w, size, o->result);
    free(o);
    return res;
}

EXPORT int SACP_GetAcpDesignation(const uint8_t *inbuf, int32_t insize, uint8_t *buffer, int32_t *size)
{
    reader r = { inbuf, insize, 0 };
    SACP_GetAcpDesignation_Input in;
    SACP_GetAcpDesignation_Output o;
    memset(&in, 0, sizeof in); memset(&o, 0, sizeof o);
    read_SACP_GetAcpDesignation_Input(&r, &in);
    char ref[64];
    snprintf(ref, sizeof ref, "%s", in.i_Ref);
    for (char *c = ref; *c; ++c) if (*c == ' ') *c = '-';
    snprintf(o.o_AcpDesignation, sizeof o.o_AcpDesignation, "ACP-%d%s-%s", in.i_NC > 0 ? in.i_NC : 1, in.i_Typ, ref);
    o.result = in.i_Typ[0] ? 0 : -1;
    writer w = { buffer, *size, 0 };
    write_SACP_GetAcpDesignation_Output(&w, &o);
    return finish(&w, size, o.result);
}

/* Motor sizes (kW) that fit the compressor: its standard size and the next two. */
EXPORT int SACP_GetMotorList(const uint8_t *inbuf, int32_t insize, uint8_t *buffer, int32_t *size)
{
    reader r = { inbuf, insize, 0 };
    SACP_GetMotorList_Input in;
    SACP_GetMotorList_Output o;
    memset(&in, 0, sizeof in); memset(&o, 0, sizeof o);
    read_SACP_GetMotorList_Input(&r, &in);
    int msize = motor_size(in.i_Typ), id = in.i_Freq > 0 ? in.i_Freq : 1;
    if (msize > 0)
        for (int s = msize; s < msize + 3; ++s) o.o_MotorList[o.n_o_MotorList++] = motor_data(s * 10 + id, standard_voltage(hz_of_freq_id(id) > 0 ? hz_of_freq_id(id) : 50)).pn;
    o.result = msize > 0 ? 0 : -2;
    writer w = { buffer, *size, 0 };
    write_SACP_GetMotorList_Output(&w, &o);
    return finish(&w, size, o.result);
}
