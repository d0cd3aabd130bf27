/*
 * Stand-in for the native refrigerant property library ASEREP (ASEREP64.Dll / ASEREP32.Dll) that
 * 003_TordalioFluidData (Aserep64Functions, Aserep32Functions) and 001_SolroVik call through
 * DllImport. Written from those callers only; it exports the entry points they declare.
 *
 * Fluid model (plain, per-fluid parameters from "<fluid path>/<refrigerant>.ref", see README.md):
 *   - saturation lines: ln p = A - B/T (Clausius-Clapeyron), bubble and dew line each fitted
 *     through the critical point and one saturation point (normal boiling point for most fluids);
 *   - vapour and supercritical gas: ideal gas with cp(T) = cpv0 + dcpv (T - Tref) and a second
 *     virial coefficient B(T) (Pitzer/Abbott form), so v = R T / p + B(T);
 *   - liquid: saturated liquid density from the critical density (exponent 1/3), constant cp,
 *     small constant isothermal compressibility kT;
 *   - two-phase: linear in quality between the bubble and the dew state;
 *   - reference: saturated liquid at Tref (273.15 K) has h = 200 kJ/kg and s = 1 kJ/(kg K); the
 *     latent heat at Tref comes from the Clapeyron equation of the model.
 * Units (SI): T K, p Pa, v m3/kg, h J/kg, s J/(kg K), cp/cv J/(kg K), viscosity Pa s,
 * conductivity W/(m K), surface tension N/m, sound speed m/s, molar mass kg/kmol.
 *
 * Status codes (short): 0 ok, 1 unknown refrigerant (no fluid file), 2 state outside the range
 * of the fluid, 3 no convergence, 4 fluid path not set or not a folder.
 */
#include <ctype.h>
#include <dirent.h>
#include <math.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

#define EXPORT __attribute__((visibility("default")))

enum { ASR_OK = 0, ASR_NO_FLUID = 1, ASR_RANGE = 2, ASR_NO_CONV = 3, ASR_NO_PATH = 4 };

/* Values of Tordalio.FluidData.Aserep.EquationID / AserepPropertyIndex / EquationType. */
enum { AREA_L_LESS = 1, AREA_P_X = 2 };
enum { PROP_FIRST = 0, PROP_LAST = 9 };
enum { EQ_REAL = 0, EQ_IDEAL_GAS = 1 };

/* Phase codes of Phase_Tp. */
enum { PH_LIQUID = 1, PH_TWO_PHASE = 2, PH_VAPOUR = 3, PH_SUPERCRITICAL = 4 };

#define RU 8314.462618
#define HREF 200000.0
#define SREF 1000.0

typedef struct {
    char name[96];
    double M, R, Tc, pc, rhoc, psat, Tsat_b, Tsat_d, Tref, rho_l0, cpl, cpv0, dcpv, kT;
    double Tmin, Tmax, pmax;
    double visc_l0, visc_E, visc_v0, cond_l0, cond_v0, surf0;
    int ideal_gas;
    double Ab, Bb, Ad, Bd, pref, h_ig0, s_ig0;
} fluid_t;

typedef struct {
    int phase;
    double T, p, v, h, s, x;
} state_t;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static char g_path[4096];
static int g_path_set;
static fluid_t **g_fluids;
static int g_count;

/* ---------------------------------------------------------------- model */

static double sat_p(double A, double B, double T) { return exp(A - B / T); }
static double sat_T(double A, double B, double p) { return B / (A - log(p)); }

static double p_bub(const fluid_t *f, double T) { return sat_p(f->Ab, f->Bb, T); }
static double p_dew(const fluid_t *f, double T) { return sat_p(f->Ad, f->Bd, T); }
static double T_bub(const fluid_t *f, double p) { return sat_T(f->Ab, f->Bb, p); }
static double T_dew(const fluid_t *f, double p) { return sat_T(f->Ad, f->Bd, p); }

static double vir_B(const fluid_t *f, double T)
{
    return (0.083 - 0.422 / pow(T / f->Tc, 1.6)) * f->R * f->Tc / f->pc;
}

static double vir_dB(const fluid_t *f, double T)
{
    return 0.422 * 1.6 * pow(T / f->Tc, -2.6) / f->Tc * f->R * f->Tc / f->pc;
}

static double v_vap(const fluid_t *f, double T, double p) { return f->R * T / p + vir_B(f, T); }
static double p_vap(const fluid_t *f, double T, double v) { return f->R * T / (v - vir_B(f, T)); }

static double h_ig(const fluid_t *f, double T)
{
    double d = T - f->Tref;
    return f->h_ig0 + f->cpv0 * d + 0.5 * f->dcpv * d * d;
}

static double s_ig(const fluid_t *f, double T, double p)
{
    return f->s_ig0 + (f->cpv0 - f->dcpv * f->Tref) * log(T / f->Tref) + f->dcpv * (T - f->Tref)
           - f->R * log(p / f->pref);
}

static double h_vap(const fluid_t *f, double T, double p)
{
    return h_ig(f, T) + p * (vir_B(f, T) - T * vir_dB(f, T));
}

static double s_vap(const fluid_t *f, double T, double p) { return s_ig(f, T, p) - p * vir_dB(f, T); }

static double v_bub(const fluid_t *f, double T)
{
    return 1.0 / (f->rhoc + (f->rho_l0 - f->rhoc) * pow((f->Tc - T) / (f->Tc - f->Tref), 1.0 / 3.0));
}

static double h_bub(const fluid_t *f, double T) { return HREF + f->cpl * (T - f->Tref); }
static double s_bub(const fluid_t *f, double T) { return SREF + f->cpl * log(T / f->Tref); }

static double v_liq(const fluid_t *f, double T, double p) { return v_bub(f, T) * (1.0 - f->kT * (p - p_bub(f, T))); }
static double p_liq(const fluid_t *f, double T, double v) { return p_bub(f, T) + (1.0 - v / v_bub(f, T)) / f->kT; }
static double h_liq(const fluid_t *f, double T, double p) { return h_bub(f, T) + v_bub(f, T) * (p - p_bub(f, T)); }

/* Model setup once the parameters are read. */
static void fluid_prepare(fluid_t *f)
{
    f->R = RU / f->M;
    f->Bb = log(f->pc / f->psat) / (1.0 / f->Tsat_b - 1.0 / f->Tc);
    f->Ab = log(f->pc) + f->Bb / f->Tc;
    f->Bd = log(f->pc / f->psat) / (1.0 / f->Tsat_d - 1.0 / f->Tc);
    f->Ad = log(f->pc) + f->Bd / f->Tc;

    double T0 = f->Tref;
    double pD = p_dew(f, T0);
    f->pref = pD;
    /* Clapeyron: r = T (v'' - v') dp/dT with dp/dT = p B / T^2. */
    double r0 = (v_vap(f, T0, pD) - v_bub(f, T0)) * pD * f->Bd / T0;
    f->h_ig0 = 0.0;
    f->h_ig0 = HREF + r0 - h_vap(f, T0, pD);
    f->s_ig0 = 0.0;
    f->s_ig0 = SREF + r0 / T0 - s_vap(f, T0, pD);
}

/* ---------------------------------------------------------------- range checks */

static int sat_T_ok(const fluid_t *f, double T) { return T >= f->Tmin && T <= f->Tc; }
static int sat_p_ok(const fluid_t *f, double p) { return p > 0.0 && p <= f->pc; }
static int gas_ok(const fluid_t *f, double T, double p) { return T >= f->Tmin && T <= f->Tmax && p > 0.0 && p <= f->pmax; }
static int liq_T_ok(const fluid_t *f, double T) { return T >= f->Tmin && T < f->Tc; }

/* ---------------------------------------------------------------- root finding */

typedef double (*fn_t)(const fluid_t *f, double x, const double *par);

/* Finds x in [a, b] with g(x) = target: the interval is scanned for the first sign change of
 * g - target (g may be undefined, NaN, in parts of it), which is then bisected. */
static short solve(const fluid_t *f, fn_t g, const double *par, double target, double a, double b, double *x)
{
    const int n = 64;
    double xa = a, ga = g(f, a, par) - target;
    for (int k = 1; k <= n; k++) {
        double xb = a + (b - a) * k / n, gb = g(f, xb, par) - target;
        if (isfinite(ga) && isfinite(gb) && ga * gb <= 0.0) {
            for (int i = 0; i < 200 && fabs(xb - xa) > 1e-12 * (fabs(xa) + 1e-12); i++) {
                double m = 0.5 * (xa + xb), gm = g(f, m, par) - target;
                if (!isfinite(gm)) return ASR_NO_CONV;
                if (ga * gm <= 0.0) { xb = m; gb = gm; } else { xa = m; ga = gm; }
            }
            *x = 0.5 * (xa + xb);
            return ASR_OK;
        }
        xa = xb; ga = gb;
    }
    return ASR_RANGE;
}

static double g_hvap_T(const fluid_t *f, double T, const double *par) { return h_vap(f, T, par[0]); }
static double g_svap_T(const fluid_t *f, double T, const double *par) { return s_vap(f, T, par[0]); }
static double g_vvap_T(const fluid_t *f, double T, const double *par) { return v_vap(f, T, par[0]); }
static double g_hliq_T(const fluid_t *f, double T, const double *par) { return h_liq(f, T, par[0]); }
static double g_vliq_T(const fluid_t *f, double T, const double *par) { return v_liq(f, T, par[0]); }
static double g_sdew_T(const fluid_t *f, double T, const double *par) { (void)par; return s_vap(f, T, p_dew(f, T)); }

/* ---------------------------------------------------------------- states */

static short st_vap_Tp(const fluid_t *f, double T, double p, state_t *st)
{
    if (!gas_ok(f, T, p)) return ASR_RANGE;
    double v = v_vap(f, T, p);
    if (!(v > 0.0)) return ASR_RANGE;
    st->phase = (T >= f->Tc || p >= f->pc) ? PH_SUPERCRITICAL : PH_VAPOUR;
    st->T = T; st->p = p; st->v = v; st->x = 1.0;
    st->h = h_vap(f, T, p);
    st->s = s_vap(f, T, p);
    return ASR_OK;
}

static short st_vap_Tv(const fluid_t *f, double T, double v, state_t *st)
{
    if (!(v > 0.0)) return ASR_RANGE;
    return st_vap_Tp(f, T, p_vap(f, T, v), st);
}

static short st_liq_Tp(const fluid_t *f, double T, double p, state_t *st)
{
    if (!liq_T_ok(f, T) || !(p > 0.0) || p > f->pmax) return ASR_RANGE;
    st->phase = PH_LIQUID;
    st->T = T; st->p = p; st->x = 0.0;
    st->v = v_liq(f, T, p);
    st->h = h_liq(f, T, p);
    st->s = s_bub(f, T);
    return ASR_OK;
}

static short st_liq_Tv(const fluid_t *f, double T, double v, state_t *st)
{
    if (!liq_T_ok(f, T) || !(v > 0.0)) return ASR_RANGE;
    return st_liq_Tp(f, T, p_liq(f, T, v), st);
}

static short st_bub_T(const fluid_t *f, double T, state_t *st)
{
    if (!sat_T_ok(f, T)) return ASR_RANGE;
    st->phase = PH_LIQUID;
    st->T = T; st->p = p_bub(f, T); st->v = v_bub(f, T); st->x = 0.0;
    st->h = h_bub(f, T); st->s = s_bub(f, T);
    return ASR_OK;
}

static short st_dew_T(const fluid_t *f, double T, state_t *st)
{
    if (!sat_T_ok(f, T)) return ASR_RANGE;
    double p = p_dew(f, T);
    st->phase = PH_VAPOUR;
    st->T = T; st->p = p; st->v = v_vap(f, T, p); st->x = 1.0;
    st->h = h_vap(f, T, p); st->s = s_vap(f, T, p);
    return ASR_OK;
}

static void mix(const state_t *b, const state_t *d, double x, state_t *st)
{
    st->phase = PH_TWO_PHASE;
    st->x = x;
    st->T = b->T + x * (d->T - b->T);
    st->p = b->p + x * (d->p - b->p);
    st->v = b->v + x * (d->v - b->v);
    st->h = b->h + x * (d->h - b->h);
    st->s = b->s + x * (d->s - b->s);
}

static short st_Tx(const fluid_t *f, double T, double x, state_t *st)
{
    state_t b, d;
    short e = st_bub_T(f, T, &b);
    if (!e) e = st_dew_T(f, T, &d);
    if (e) return e;
    mix(&b, &d, x, st);
    return ASR_OK;
}

static short st_px(const fluid_t *f, double p, double x, state_t *st)
{
    if (!sat_p_ok(f, p)) return ASR_RANGE;
    state_t b, d;
    short e = st_bub_T(f, T_bub(f, p), &b);
    if (!e) e = st_dew_T(f, T_dew(f, p), &d);
    if (e) return e;
    mix(&b, &d, x, st);
    return ASR_OK;
}

/* Any phase from temperature and specific volume. */
static short st_Tv(const fluid_t *f, double T, double v, state_t *st)
{
    if (T >= f->Tc) return st_vap_Tv(f, T, v, st);
    state_t b, d;
    short e = st_bub_T(f, T, &b);
    if (!e) e = st_dew_T(f, T, &d);
    if (e) return e;
    if (v <= b.v) return st_liq_Tv(f, T, v, st);
    if (v >= d.v) return st_vap_Tv(f, T, v, st);
    mix(&b, &d, (v - b.v) / (d.v - b.v), st);
    return ASR_OK;
}

/* Any phase from temperature and pressure (inside the glide the quality follows the pressure). */
static short st_Tp(const fluid_t *f, double T, double p, state_t *st)
{
    if (T >= f->Tc) return st_vap_Tp(f, T, p, st);
    if (!sat_T_ok(f, T)) return ASR_RANGE;
    double pb = p_bub(f, T), pd = p_dew(f, T);
    if (p >= pb) return st_liq_Tp(f, T, p, st);
    if (p <= pd) return st_vap_Tp(f, T, p, st);
    return st_Tx(f, T, (pb - p) / (pb - pd), st);
}

static short st_liq_hp(const fluid_t *f, double h, double p, state_t *st)
{
    double T, par[1] = { p };
    short e = solve(f, g_hliq_T, par, h, f->Tmin, f->Tc - 1e-6, &T);
    return e ? e : st_liq_Tp(f, T, p, st);
}

static short st_vap_hp(const fluid_t *f, double h, double p, state_t *st)
{
    double T, par[1] = { p };
    short e = solve(f, g_hvap_T, par, h, f->Tmin, f->Tmax, &T);
    return e ? e : st_vap_Tp(f, T, p, st);
}

static short st_vap_ps(const fluid_t *f, double p, double s, state_t *st)
{
    double T, par[1] = { p };
    short e = solve(f, g_svap_T, par, s, f->Tmin, f->Tmax, &T);
    return e ? e : st_vap_Tp(f, T, p, st);
}

static short st_liq_ps(const fluid_t *f, double p, double s, state_t *st)
{
    return st_liq_Tp(f, f->Tref * exp((s - SREF) / f->cpl), p, st);
}

/* Any phase from enthalpy and pressure. */
static short st_hp(const fluid_t *f, double h, double p, state_t *st)
{
    if (p >= f->pc) return st_vap_hp(f, h, p, st);
    state_t b, d;
    short e = st_px(f, p, 0.0, &b);
    if (!e) e = st_px(f, p, 1.0, &d);
    if (e) return e;
    if (h <= b.h) return st_liq_hp(f, h, p, st);
    if (h >= d.h) return st_vap_hp(f, h, p, st);
    mix(&b, &d, (h - b.h) / (d.h - b.h), st);
    return ASR_OK;
}

/* Any phase from pressure and specific volume. */
static short st_pv(const fluid_t *f, double p, double v, state_t *st)
{
    double T, par[1] = { p };
    if (p < f->pc) {
        state_t b, d;
        short e = st_px(f, p, 0.0, &b);
        if (!e) e = st_px(f, p, 1.0, &d);
        if (e) return e;
        if (v > b.v && v < d.v) { mix(&b, &d, (v - b.v) / (d.v - b.v), st); return ASR_OK; }
        if (v <= b.v) {
            /* compressed liquid: v_liq(T, p) rises with T */
            e = solve(f, g_vliq_T, par, v, f->Tmin, f->Tc - 1e-6, &T);
            return e ? e : st_liq_Tp(f, T, p, st);
        }
    }
    short e = solve(f, g_vvap_T, par, v, f->Tmin, f->Tmax, &T);
    return e ? e : st_vap_Tp(f, T, p, st);
}

/* The "C" functions: the state at temperature T on the critical isochore. */
static short st_C_T(const fluid_t *f, double T, state_t *st) { return st_Tv(f, T, 1.0 / f->rhoc, st); }

static double g_pC_T(const fluid_t *f, double T, const double *par)
{
    state_t st;
    (void)par;
    return st_C_T(f, T, &st) ? NAN : st.p;
}

/* ---------------------------------------------------------------- derived properties */

static short cp_of(const fluid_t *f, const state_t *st, double *out)
{
    if (st->phase == PH_LIQUID) { *out = f->cpl; return ASR_OK; }
    if (st->phase == PH_TWO_PHASE) return ASR_RANGE;
    double dT = 1e-3 * st->T;
    *out = (h_vap(f, st->T + dT, st->p) - h_vap(f, st->T - dT, st->p)) / (2.0 * dT);
    return ASR_OK;
}

static short cv_of(const fluid_t *f, const state_t *st, double *out)
{
    if (st->phase == PH_TWO_PHASE) return ASR_RANGE;
    double dT = 1e-3 * st->T;
    if (st->phase == PH_LIQUID) {
        /* cv = cp - T v alpha^2 / kT (the difference stays below the critical temperature) */
        double v = v_bub(f, st->T), dTl = fmin(dT, 0.5 * (f->Tc - st->T));
        double alpha = (v_bub(f, st->T + dTl) - v_bub(f, st->T - dTl)) / (2.0 * dTl) / v;
        double cv = f->cpl - st->T * v * alpha * alpha / f->kT;
        *out = cv > 0.3 * f->cpl ? cv : 0.3 * f->cpl;
        return ASR_OK;
    }
    double v = st->v;
    double T1 = st->T + dT, T2 = st->T - dT;
    double p1 = p_vap(f, T1, v), p2 = p_vap(f, T2, v);
    double u1 = h_vap(f, T1, p1) - p1 * v, u2 = h_vap(f, T2, p2) - p2 * v;
    *out = (u1 - u2) / (2.0 * dT);
    return ASR_OK;
}

/* Kappa: ratio of the specific heats cp / cv. */
static short ka_of(const fluid_t *f, const state_t *st, double *out)
{
    double cp, cv;
    short e = cp_of(f, st, &cp);
    if (!e) e = cv_of(f, st, &cv);
    if (!e) *out = cp / cv;
    return e;
}

static short sn_of(const fluid_t *f, const state_t *st, double *out)
{
    double cp, cv;
    short e = cp_of(f, st, &cp);
    if (!e) e = cv_of(f, st, &cv);
    if (e) return e;
    if (st->phase == PH_LIQUID) *out = sqrt(st->v * cp / cv / f->kT);
    else {
        double vb = st->v - vir_B(f, st->T);
        *out = st->v * sqrt(cp / cv * f->R * st->T) / vb;
    }
    return ASR_OK;
}

static short visc_of(const fluid_t *f, const state_t *st, double *out)
{
    if (st->phase == PH_TWO_PHASE) return ASR_RANGE;
    if (st->phase == PH_LIQUID) *out = f->visc_l0 * exp(f->visc_E * (1.0 / st->T - 1.0 / f->Tref));
    else *out = f->visc_v0 * pow(st->T / f->Tref, 0.8) * (1.0 + 0.3 / (st->v * f->rhoc));
    return ASR_OK;
}

static short cond_of(const fluid_t *f, const state_t *st, double *out)
{
    if (st->phase == PH_TWO_PHASE) return ASR_RANGE;
    if (st->phase == PH_LIQUID) {
        double k = f->cond_l0 * (1.0 - 0.8 * (st->T - f->Tref) / (f->Tc - f->Tref));
        *out = k > 0.05 * f->cond_l0 ? k : 0.05 * f->cond_l0;
    } else {
        *out = f->cond_v0 * pow(st->T / f->Tref, 1.3) * (1.0 + 0.3 * (1.0 / st->v) / f->rhoc);
    }
    return ASR_OK;
}

static short surf_of(const fluid_t *f, const state_t *st, double *out)
{
    double T = st->T;
    *out = T >= f->Tc ? 0.0 : f->surf0 * pow((f->Tc - T) / (f->Tc - f->Tref), 1.26);
    return ASR_OK;
}

/* ---------------------------------------------------------------- fluid files */

static void trim(char *s)
{
    size_t n = strlen(s);
    while (n > 0 && isspace((unsigned char)s[n - 1])) s[--n] = 0;
}

/* Reads "key value" lines ('#' starts a comment). Returns 1 when all required keys are there;
 * *alias_hit is set when one of the "alias" names equals want (case-insensitive). */
static int fluid_read(const char *file, fluid_t *f, const char *want, int *alias_hit)
{
    FILE *fp = fopen(file, "r");
    if (!fp) return 0;
    memset(f, 0, sizeof *f);
    f->psat = 101325.0; f->Tref = 273.15; f->kT = 2e-9; f->dcpv = 0.0;
    f->visc_l0 = 2.5e-4; f->visc_E = 1000.0; f->visc_v0 = 1.1e-5;
    f->cond_l0 = 0.09; f->cond_v0 = 0.011; f->surf0 = 0.011;
    f->Tsat_d = -1; f->Tmin = -1; f->Tmax = -1; f->pmax = -1;
    if (alias_hit) *alias_hit = 0;
    int have = 0;
    char line[512];
    while (fgets(line, sizeof line, fp)) {
        char *c = strchr(line, '#');
        if (c) *c = 0;
        char key[64], rest[400];
        if (sscanf(line, "%63s %399[^\n]", key, rest) != 2) continue;
        trim(rest);
        if (strcmp(key, "alias") == 0) {
            char *tok = strtok(rest, " \t");
            for (; tok; tok = strtok(NULL, " \t"))
                if (want && alias_hit && strcasecmp(tok, want) == 0) *alias_hit = 1;
            continue;
        }
        double val = atof(rest);
        struct { const char *k; double *p; int bit; } keys[] = {
            { "M", &f->M, 1 }, { "Tc", &f->Tc, 2 }, { "pc", &f->pc, 4 }, { "rhoc", &f->rhoc, 8 },
            { "Tsat_b", &f->Tsat_b, 16 }, { "rho_l0", &f->rho_l0, 32 }, { "cpl", &f->cpl, 64 },
            { "cpv0", &f->cpv0, 128 }, { "Tsat_d", &f->Tsat_d, 0 }, { "psat", &f->psat, 0 },
            { "Tref", &f->Tref, 0 }, { "dcpv", &f->dcpv, 0 }, { "kT", &f->kT, 0 },
            { "Tmin", &f->Tmin, 0 }, { "Tmax", &f->Tmax, 0 }, { "pmax", &f->pmax, 0 },
            { "visc_l0", &f->visc_l0, 0 }, { "visc_E", &f->visc_E, 0 }, { "visc_v0", &f->visc_v0, 0 },
            { "cond_l0", &f->cond_l0, 0 }, { "cond_v0", &f->cond_v0, 0 }, { "surf0", &f->surf0, 0 },
        };
        for (size_t i = 0; i < sizeof keys / sizeof keys[0]; i++)
            if (strcmp(key, keys[i].k) == 0) { *keys[i].p = val; have |= keys[i].bit; }
        if (strcmp(key, "ideal_gas") == 0) f->ideal_gas = (int)val;
    }
    fclose(fp);
    if (have != 255) return 0;
    if (f->Tsat_d < 0) f->Tsat_d = f->Tsat_b;
    if (f->Tmin < 0) f->Tmin = 0.55 * f->Tc;
    if (f->Tmax < 0) f->Tmax = f->Tc + 200.0;
    if (f->pmax < 0) f->pmax = 3.0 * f->pc;
    fluid_prepare(f);
    return 1;
}

static int has_ref_suffix(const char *n)
{
    size_t l = strlen(n);
    return l > 4 && strcasecmp(n + l - 4, ".ref") == 0;
}

/* Loads a fluid: "<path>/<name>.ref", else the same name in another letter case, else a fluid
 * file that names it as an alias. Called with g_lock held. */
static short fluid_load(const char *name, fluid_t **out)
{
    char file[4600];
    fluid_t *f = calloc(1, sizeof *f);
    int ok = 0;
    snprintf(file, sizeof file, "%s/%s.ref", g_path, name);
    ok = fluid_read(file, f, NULL, NULL);
    if (!ok) {
        DIR *d = opendir(g_path);
        struct dirent *de;
        size_t nl = strlen(name);
        while (d && !ok && (de = readdir(d))) {
            if (!has_ref_suffix(de->d_name)) continue;
            snprintf(file, sizeof file, "%s/%s", g_path, de->d_name);
            if (strlen(de->d_name) == nl + 4 && strncasecmp(de->d_name, name, nl) == 0) {
                ok = fluid_read(file, f, NULL, NULL);
            }
        }
        if (d) rewinddir(d);
        while (d && !ok && (de = readdir(d))) {
            int hit = 0;
            if (!has_ref_suffix(de->d_name)) continue;
            snprintf(file, sizeof file, "%s/%s", g_path, de->d_name);
            if (fluid_read(file, f, name, &hit) && hit) ok = 1;
        }
        if (d) closedir(d);
    }
    if (!ok) { free(f); return ASR_NO_FLUID; }
    snprintf(f->name, sizeof f->name, "%s", name);
    *out = f;
    return ASR_OK;
}

static short fluid_get(const char *name, const fluid_t **out)
{
    short e = ASR_OK;
    if (!name || !*name) return ASR_NO_FLUID;
    pthread_mutex_lock(&g_lock);
    if (!g_path_set) { pthread_mutex_unlock(&g_lock); return ASR_NO_PATH; }
    for (int i = 0; i < g_count; i++)
        if (strcmp(g_fluids[i]->name, name) == 0) { *out = g_fluids[i]; pthread_mutex_unlock(&g_lock); return ASR_OK; }
    fluid_t *f = NULL;
    e = fluid_load(name, &f);
    if (!e) {
        fluid_t **n = realloc(g_fluids, (size_t)(g_count + 1) * sizeof *n);
        if (n) { g_fluids = n; g_fluids[g_count++] = f; }
        *out = f;
    }
    pthread_mutex_unlock(&g_lock);
    return e;
}

/* ---------------------------------------------------------------- exports */

EXPORT short set_fluid_path(const char *path)
{
    struct stat sb;
    if (!path || stat(path, &sb) != 0 || !S_ISDIR(sb.st_mode)) return ASR_NO_PATH;
    pthread_mutex_lock(&g_lock);
    snprintf(g_path, sizeof g_path, "%s", path);
    size_t n = strlen(g_path);
    while (n > 1 && (g_path[n - 1] == '/' || g_path[n - 1] == '\\')) g_path[--n] = 0;
    /* fluids read from another folder are forgotten (kept allocated: other threads may hold them) */
    g_count = 0;
    g_path_set = 1;
    pthread_mutex_unlock(&g_lock);
    return ASR_OK;
}

EXPORT short fluid_equation_type(const char *r, int area, int prop, int *type)
{
    const fluid_t *f;
    *type = EQ_REAL;
    short e = fluid_get(r, &f);
    if (e) return e;
    if ((area != AREA_L_LESS && area != AREA_P_X) || prop < PROP_FIRST || prop > PROP_LAST) return ASR_RANGE;
    *type = f->ideal_gas ? EQ_IDEAL_GAS : EQ_REAL;
    return ASR_OK;
}

EXPORT short m_mass(const char *r, double *out)
{
    const fluid_t *f;
    short e = fluid_get(r, &f);
    if (!e) *out = f->M;
    return e;
}

/* One export per (property, state) pair: the state is built first, then the property read. */
typedef short (*of_t)(const fluid_t *, const state_t *, double *);

static short of_p(const fluid_t *f, const state_t *st, double *o) { (void)f; *o = st->p; return ASR_OK; }
static short of_T(const fluid_t *f, const state_t *st, double *o) { (void)f; *o = st->T; return ASR_OK; }
static short of_v(const fluid_t *f, const state_t *st, double *o) { (void)f; *o = st->v; return ASR_OK; }
static short of_h(const fluid_t *f, const state_t *st, double *o) { (void)f; *o = st->h; return ASR_OK; }
static short of_s(const fluid_t *f, const state_t *st, double *o) { (void)f; *o = st->s; return ASR_OK; }

#define BODY(build, of)                              \
    const fluid_t *f;                                \
    state_t st;                                      \
    short e = fluid_get(r, &f);                      \
    if (e) return e;                                 \
    e = build;                                       \
    if (e) return e;                                 \
    return of(f, &st, out);

#define EXP_T(name, builder, of)  EXPORT short name(const char *r, double T, double *out) { BODY(builder(f, T, &st), of) }
#define EXP_2(name, builder, of)  EXPORT short name(const char *r, double a, double b, double *out) { BODY(builder(f, a, b, &st), of) }

#define FAMILY(pre, of)                          \
    EXP_T(pre##_B_T, st_bub_T, of)               \
    EXP_T(pre##_C_T, st_C_T, of)                 \
    EXP_T(pre##_D_T, st_dew_T, of)               \
    EXP_2(pre##_L_Tv, st_liq_Tv, of)             \
    EXP_2(pre##_V_Tv, st_vap_Tv, of)

FAMILY(cond, cond_of)
FAMILY(cp, cp_of)
FAMILY(cv, cv_of)
FAMILY(h, of_h)
FAMILY(s, of_s)
FAMILY(ka, ka_of)
FAMILY(sn, sn_of)
FAMILY(surf, surf_of)
FAMILY(visc, visc_of)

EXP_2(h_px, st_px, of_h)
EXP_2(h_Tx, st_Tx, of_h)
EXP_2(h_Tv, st_Tv, of_h)
EXP_2(s_px, st_px, of_s)
EXP_2(s_Tx, st_Tx, of_s)
EXP_2(s_Tv, st_Tv, of_s)

EXP_T(p_B_T, st_bub_T, of_p)
EXP_T(p_C_T, st_C_T, of_p)
EXP_T(p_D_T, st_dew_T, of_p)
EXP_2(p_L_Tv, st_liq_Tv, of_p)
EXP_2(p_V_Tv, st_vap_Tv, of_p)
EXP_2(p_Tx, st_Tx, of_p)
EXP_2(p_Tv, st_Tv, of_p)

EXP_2(v_Tx, st_Tx, of_v)
EXP_2(v_px, st_px, of_v)
EXP_T(v_B_T, st_bub_T, of_v)
EXP_T(v_D_T, st_dew_T, of_v)
EXP_2(v_L_Tp, st_liq_Tp, of_v)
EXP_2(v_V_Tp, st_vap_Tp, of_v)
EXP_2(v_Tp, st_Tp, of_v)

static short st_pv_liq(const fluid_t *f, double p, double v, state_t *st)
{
    double T, par[1] = { p };
    short e = solve(f, g_vliq_T, par, v, f->Tmin, f->Tc - 1e-6, &T);
    return e ? e : st_liq_Tp(f, T, p, st);
}

static short st_pv_vap(const fluid_t *f, double p, double v, state_t *st)
{
    double T, par[1] = { p };
    short e = solve(f, g_vvap_T, par, v, f->Tmin, f->Tmax, &T);
    return e ? e : st_vap_Tp(f, T, p, st);
}

EXP_2(T_px, st_px, of_T)
EXP_2(T_L_pv, st_pv_liq, of_T)
EXP_2(T_V_pv, st_pv_vap, of_T)
EXP_2(T_pv, st_pv, of_T)

static short st_bub_p(const fluid_t *f, double p, state_t *st) { return st_px(f, p, 0.0, st); }
static short st_dew_p(const fluid_t *f, double p, state_t *st) { return st_px(f, p, 1.0, st); }
EXP_T(T_B_p, st_bub_p, of_T)
EXP_T(T_D_p, st_dew_p, of_T)

EXPORT short T_C_p(const char *r, double p, double *out)
{
    const fluid_t *f;
    short e = fluid_get(r, &f);
    if (e) return e;
    return solve(f, g_pC_T, NULL, p, f->Tmin, f->Tmax, out);
}

EXPORT short T_D_s(const char *r, double s, double *out)
{
    const fluid_t *f;
    short e = fluid_get(r, &f);
    if (e) return e;
    return solve(f, g_sdew_T, NULL, s, f->Tmin, f->Tc, out);
}

/* Limits of the fluid. */
#define EXP_LIMIT(name, expr)                                        \
    EXPORT short name(const char *r, double *out)                    \
    {                                                                \
        const fluid_t *f;                                            \
        short e = fluid_get(r, &f);                                  \
        if (!e) *out = (expr);                                       \
        return e;                                                    \
    }

EXP_LIMIT(T_crit, f->Tc)
EXP_LIMIT(p_crit, f->pc)
EXP_LIMIT(v_crit, 1.0 / f->rhoc)
EXP_LIMIT(Tmax, f->Tmax)
EXP_LIMIT(Tmin, f->Tmin)
EXP_LIMIT(Tmin_liq, f->Tmin)
EXP_LIMIT(Tmin_dew, T_dew(f, p_bub(f, f->Tmin)))
EXP_LIMIT(pmax, f->pmax)
EXP_LIMIT(pmin, p_dew(f, f->Tmin))
EXP_LIMIT(vmin, v_liq(f, f->Tmin, f->pmax))
EXP_LIMIT(vmax, v_vap(f, f->Tmax, p_dew(f, f->Tmin)))

/* Two outputs: temperature and specific volume. */
#define EXP_TV(name, builder)                                                                      \
    EXPORT short name(const char *r, double a, double b, double *T, double *v)                     \
    {                                                                                              \
        const fluid_t *f;                                                                          \
        state_t st;                                                                                \
        short e = fluid_get(r, &f);                                                                \
        if (!e) e = builder(f, a, b, &st);                                                         \
        if (!e) { *T = st.T; *v = st.v; }                                                          \
        return e;                                                                                  \
    }

static short st_liq_hs(const fluid_t *f, double h, double s, state_t *st)
{
    double T = f->Tref * exp((s - SREF) / f->cpl);
    if (!liq_T_ok(f, T)) return ASR_RANGE;
    return st_liq_Tp(f, T, p_bub(f, T) + (h - h_bub(f, T)) / v_bub(f, T), st);
}

static double g_svap_lnp(const fluid_t *f, double lnp, const double *par)
{
    state_t st;
    return st_vap_hp(f, par[0], exp(lnp), &st) ? NAN : st.s;
}

static short st_vap_hs(const fluid_t *f, double h, double s, state_t *st)
{
    double lnp, par[1] = { h };
    double lo = log(p_dew(f, f->Tmin)), hi = log(f->pmax);
    /* narrow the bracket to pressures at which h is a vapour enthalpy */
    for (int i = 0; i < 60 && isnan(g_svap_lnp(f, hi, par)); i++) hi -= 0.1;
    short e = solve(f, g_svap_lnp, par, s, lo, hi, &lnp);
    return e ? e : st_vap_hp(f, h, exp(lnp), st);
}

EXP_TV(Tv_L_ps, st_liq_ps)
EXP_TV(Tv_L_hp, st_liq_hp)
EXP_TV(Tv_L_hs, st_liq_hs)
EXP_TV(Tv_V_ps, st_vap_ps)
EXP_TV(Tv_V_hp, st_vap_hp)
EXP_TV(Tv_V_hs, st_vap_hs)
EXP_TV(Tv_hp, st_hp)

EXPORT short Phase_Tp(const char *r, double T, double p, int *phase)
{
    const fluid_t *f;
    state_t st;
    short e = fluid_get(r, &f);
    if (!e) e = st_Tp(f, T, p, &st);
    if (!e) *phase = st.phase;
    return e;
}
