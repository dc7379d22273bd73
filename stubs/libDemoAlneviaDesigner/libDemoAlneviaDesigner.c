/*
 * Stand-in for the maker's native modelling engine (libDemoAlneviaDesigner.dll).
 *
 * It keeps the model in memory (shapes with their contours and values, groups,
 * resolution) and answers every query from that state. It has no geometry,
 * no rendering and no export. Each export is named by the EntryPoint the C#
 * side declares; the comment above it gives the C# member it binds to.
 *
 * Build: gcc -shared -fPIC -O2 -Wall -o bin/libDemoAlneviaDesigner.so libDemoAlneviaDesigner.c -lm
 */
#include <stdlib.h>
#include <string.h>

#define MAP_W 16
#define MAP_H 16

typedef struct {
    int n;                      /* contour point count */
    float *xs, *ys;             /* contour, view coordinates -1..1 */
    float rot[4];               /* rotation as given (default 1,0,0,0) */
    float translation, size, stretching, swivel_x, swivel_y;
    int mirror_on, mirror_axis;
    float mirror_shift;
    int r, g, b;
    int op;                     /* 0 union .. 3 */
    int group;
    float map[MAP_W * MAP_H];   /* emboss map */
    float emboss_front, emboss_back;
    int pending;
} Shape;

static Shape *shapes;
static int shape_count, shape_cap;
static int cur_shape;           /* 1-based, 0 = none */
static int group_count = 1, cur_group;
static int resolution = 40;
static int removed_pending;     /* removals not yet merged */
static char *folder;
static int ready, enabled;
static int view_draw_state, view_anaglyph, view_snapshot, view_style;
static float view_pan[3], view_zoom = 1.0f;

static int clampi(int v, int lo, int hi) { return v < lo ? lo : (v > hi ? hi : v); }

static Shape *cur(void) { return cur_shape > 0 ? &shapes[cur_shape - 1] : NULL; }

static void free_shape(Shape *s) { free(s->xs); free(s->ys); s->xs = s->ys = NULL; s->n = 0; }

static void set_contour(Shape *s, int n, const float *xs, const float *ys)
{
    free_shape(s);
    if (n <= 0 || !xs || !ys) return;
    s->xs = malloc(sizeof(float) * n);
    s->ys = malloc(sizeof(float) * n);
    if (!s->xs || !s->ys) { free_shape(s); return; }
    memcpy(s->xs, xs, sizeof(float) * n);
    memcpy(s->ys, ys, sizeof(float) * n);
    s->n = n;
}

static void remove_shape(int i) /* 0-based */
{
    free_shape(&shapes[i]);
    memmove(&shapes[i], &shapes[i + 1], sizeof(Shape) * (shape_count - i - 1));
    shape_count--;
    removed_pending++;
}

static void bounds(float *x0, float *y0, float *x1, float *y1)
{
    Shape *s = cur();
    int i;
    *x0 = *y0 = *x1 = *y1 = 0.0f;
    if (!s || s->n == 0) return;
    *x0 = *x1 = s->xs[0];
    *y0 = *y1 = s->ys[0];
    for (i = 1; i < s->n; i++) {
        if (s->xs[i] < *x0) *x0 = s->xs[i];
        if (s->xs[i] > *x1) *x1 = s->xs[i];
        if (s->ys[i] < *y0) *y0 = s->ys[i];
        if (s->ys[i] > *y1) *y1 = s->ys[i];
    }
}

static int inside(const Shape *s, float x, float y)
{
    int i, j, in = 0;
    for (i = 0, j = s->n - 1; i < s->n; j = i++)
        if ((s->ys[i] > y) != (s->ys[j] > y) &&
            x < (s->xs[j] - s->xs[i]) * (y - s->ys[i]) / (s->ys[j] - s->ys[i]) + s->xs[i])
            in = !in;
    return in;
}

/* SubmitText */
void _sartbkIsLwiirNHBbj0AGAz3roO8wqw0rer64Fu9OpFBh4FbwE(char *buffer)
{
    free(folder);
    folder = NULL;
    if (buffer) {
        folder = malloc(strlen(buffer) + 1);
        if (folder) strcpy(folder, buffer);
    }
    ready = 1;
}

/* IsReady */
int _sartbkIsxy3_36aeAoHmjx6JroO8wqw01zGrbNw7v2jGz16OwE(void) { return ready; }

/* ResetState */
void _sartbkIswl1K6y5544qk8zJED8IskMtcODxpk4DnGu65Br5uL8(void)
{
    int i;
    for (i = 0; i < shape_count; i++) free_shape(&shapes[i]);
    shape_count = 0;
    cur_shape = 0;
    group_count = 1;
    cur_group = 0;
    resolution = 40;
    removed_pending = 0;
}

/* Flush */
void _sartbkIs6KDO6a_b0BLNokDr6GwcoOf13fw6urx7t11o0f8iwE(void) {}

/* SetColor */
int _sartbkIs375O6a_b2hGrBC6JiCi48rtCuOaiAhcaio0njf8B2p(float w, float x, float y, float z)
{
    Shape *s = cur();
    if (!s) return 0;
    s->rot[0] = w; s->rot[1] = x; s->rot[2] = y; s->rot[3] = z;
    s->pending = 1;
    return 1;
}

/* GetColor */
int _sartbkIsy75O6a_b2hGrBC6JiCi48rtCuOaiAhBaio0njf8B2p(float *w, float *x, float *y, float *z)
{
    Shape *s = cur();
    *w = s ? s->rot[0] : 1.0f;
    *x = s ? s->rot[1] : 0.0f;
    *y = s ? s->rot[2] : 0.0f;
    *z = s ? s->rot[3] : 0.0f;
    return s != NULL;
}

/* MarkBoundary */
void _sartbkIsG7ANqqniMhyrfMnEyEIskMtcOD4MluIt0mOC4nbmdO(void)
{
    int i, removed_cur = 0, new_cur = cur_shape;
    for (i = shape_count - 1; i >= 0; i--) {
        if (shapes[i].group != cur_group) continue;
        if (i + 1 == cur_shape) removed_cur = 1;
        else if (i + 1 < cur_shape) new_cur--;
        remove_shape(i);
    }
    cur_shape = removed_cur ? 0 : new_cur;
    if (group_count > 1) {
        for (i = 0; i < shape_count; i++)
            if (shapes[i].group > cur_group) shapes[i].group--;
        group_count--;
        if (cur_group >= group_count) cur_group = group_count - 1;
    }
}

/* GetCount */
int _sartbkIsy75LKAzjMD4_j8ei0NBmI_19KFg3zrAlo4dicNreer(void) { return shape_count; }

/* SetIndex */
void _sartbkIs375O6a_bNAcAyx2kNe8GA9Nd1Bznmgz7GgM0xNz6L4(int value) { cur_shape = clampi(value, 0, shape_count); }

/* GetIndex */
int _sartbkIsy75O6a_bNAcAyx2kNe8GA9ld1Bznmgz7GgM0xNz6L4(void) { return cur_shape; }

/* GetStatus */
int _sartbkIsy755F6djkA_rLxIoKgJeB0tCuOaiAhBaiwLlijOp8c(void)
{
    int i, n = removed_pending;
    for (i = 0; i < shape_count; i++) n += shapes[i].pending;
    return n;
}

/* WriteText */
void _sartbkIs3yIh_EpjAvt_zqG1COwFmvrfHe0c04bj8KqvfxJs0e(const char *text, int first, int second, const char *extra)
{ (void)text; (void)first; (void)second; (void)extra; }

/* WriteTextAlternate */
void _sartbkIs3yIh_Epjhvt_zqG1COwFmvrfH10c04bj8KqvfxJs0e(const char *text, int first, int second, const char *extra)
{ (void)text; (void)first; (void)second; (void)extra; }

/* WriteStatus */
void _sartbkIs3yIhndbFc0tatKBpwv6O2qtCuOaiAhcBu_HbO9jxyA(const char *text, int second) { (void)text; (void)second; }

/* WriteHint */
void _sartbkIs3yIhnd4Fc0tatKBpwv6OzftCuOaiAhcBu_HzI9jxyA(const char *text) { (void)text; }

/* WriteWarning */
void _sartbkIs3yIhsqhFc0tatKBpwv6b2ktCuOaiAhcBu_Adq9jxyA(const char *text) { (void)text; }

/* WriteError */
void _sartbkIs3yIhGK4Fc0tatKBpwv6idftCuOaiAhcBu_aoI9jxyA(const char *text) { (void)text; }

/* WriteTextWithCaption */
void _sartbkIs3yIhby5544qk8oam9qIskMtcODc5ixznGu65Br5yej(const char *text, int flag, const char *extra)
{ (void)text; (void)flag; (void)extra; }

/* WriteInfo */
void _sartbkIs3yIh766Fc0tatKBpwv6ojBtCuOaiAhcBu_Cl69jxyA(const char *text) { (void)text; }

/* Trim */
void _sartbkIs3yIhbGnFc0tatKBpwv6AAotCuOaiAhcBu_Gdu9jxyA(const char *text) { (void)text; }

/* WriteTextInternal */
void _sartbkIs3yIhnmaDL0h3ck6hGF2aiwGk7KwD4Fu9OpFBx8vmH1(const char *text, int first, int flag, const char *extra)
{ (void)text; (void)first; (void)flag; (void)extra; }

/* Reset */
void _sartbkIs3yIh7raat5J7kJgiaqlhqtElMFj_eJCyK9t_2318A3(void) { cur_group = group_count++; }

/* SetEnabled */
void _sartbkIs3wnAvKBg8gHAJzOiy0IskMtcODcnptKMG1t8yklAzm(int value) { enabled = value; }

/* GetDepth */
int _sartbkIsy75LKAzjMD4bk8kEBGIskMtcODuM7vH8k1Ok7tF5pO(void) { return group_count; }

/* FillBuffer */
void _sartbkIsy75CiznjF3h3ck6hGF0oDsq3MEg74Fu9OpFB0LAmcp(float *a, float *b, float *c, float *d)
{ (void)a; (void)b; (void)c; (void)d; }

/* RebuildBuffer */
void _sartbkIsewDCiznjF325fqeproO8wqw0Gesh_xpH2x38s727wE(void) {}

/* DrawQuad */
void _sartbkIsLw3h66AjF_ilxpIcMh4n8GtCuOaiAhruz_0l4CwDaI(int n, float *xs, float *ys, float w, float x, float y, float z)
{
    Shape *s;
    if (shape_count == shape_cap) {
        int cap = shape_cap ? shape_cap * 2 : 8;
        Shape *p = realloc(shapes, sizeof(Shape) * cap);
        if (!p) return;
        shapes = p;
        shape_cap = cap;
    }
    s = &shapes[shape_count++];
    memset(s, 0, sizeof *s);
    set_contour(s, n, xs, ys);
    s->rot[0] = w; s->rot[1] = x; s->rot[2] = y; s->rot[3] = z;
    s->size = 1.0f;
    s->r = s->g = s->b = 204;
    s->group = cur_group;
    s->pending = 1;
    cur_shape = shape_count;
}

/* MarkSegment */
void _sartbkIsG7ANqqy0FMy7LC6JE62npksduaapnhtMpAis_I1uew(void)
{
    if (!cur_shape) return;
    remove_shape(cur_shape - 1);
    if (cur_shape > shape_count) cur_shape = shape_count;
}

/* GetScale */
int _sartbkIsy75LKAzjMD4bk87z0NBmI_19KFg3zrAlo4di_DwL5r(void) { return cur_group; }

/* SetScale */
void _sartbkIs375CizbjNAcAyx2kNe8GA9Nd167188z7GgM0xNz6L4(int value) { cur_group = clampi(value, 0, group_count - 1); }

/* GetScaleSetting */
int _sartbkIsy75CizbjNAcAyx2kNe8GA9ld167188z7GgM0xNz6L4(void) { return group_count; }

/* GetStride */
int _sartbkIsy75rrqwg9gc9NAyyKqyxF3ryBpIpaomzM1OyBwMfcG(void) { Shape *s = cur(); return s ? s->op : 0; }

/* SetStride */
void _sartbkIs375rrqwg9gc9NAyyKqynF3ryBpIpaomzM1OyBwFfcG(int value)
{ Shape *s = cur(); if (s) { s->op = clampi(value, 0, 3); s->pending = 1; } }

/* GetOffset */
int _sartbkIsy75eJqFj9uahCLldfxat143GO025aeCbqEgiLBNbNI(void) { return resolution; }

/* SetOffset */
void _sartbkIs375eJqFj9uahCLldfxat1j3GO025aeCbqEgiLBNbNI(int value) { resolution = clampi(value, 10, 80); }

/* ProcessPending */
void _sartbkIswBAAK6aFc0tatKBsegB7jmtCuOaiAhe4v9oll9jxyA(void)
{
    int i;
    for (i = 0; i < shape_count; i++) shapes[i].pending = 0;
    removed_pending = 0;
}

/* IsBusy */
int _sartbkIsLcKNdm_avJh3ck6hGFNh360kFFwG4Fu9OpFBhJiNq1(void)
{
    return 0;   /* ProcessPending merges before it returns, so no merge is ever running */
}

/* ComputeBounds */
void _sartbkIsy75sKzHjMtahCLldfxat143Gr1O5ay6bqEgiLBNbNI(float *min_x, float *min_y, float *max_x, float *max_y)
{
    bounds(min_x, min_y, max_x, max_y);
}

/* RestoreEnabled */
void _sartbkIs3wnAvvFD9gJmJzOiy0IskMtcODcnptKNc0N8CqlAzm(void) {}

/* GetLimit */
int _sartbkIsy75nFrHj9hrh6p2kNe8GA9ld1wqFA4kKt0inxNz6L4(void) { Shape *s = cur(); return s ? s->n : 0; }

/* SetRange */
void _sartbkIsy75nFrHj9hh3ck6hGF0oDCtMpEgd4Fu9OpFB0LAJaO(float *xs, float *ys)
{
    Shape *s = cur();
    if (!s || s->n == 0 || !xs || !ys) return;
    memcpy(xs, s->xs, sizeof(float) * s->n);
    memcpy(ys, s->ys, sizeof(float) * s->n);
}

/* Reinitialize */
void _sartbkIsewDnFrHj9h25fqeproO8wqw0Gesva8mHfc38s727wE(void) {}

/* ApplyRange */
void _sartbkIs375nFrHj9hh3ck6hGF2oDCtMpEgd4Fu9OpFBxLAJaO(int n, float *xs, float *ys)
{
    Shape *s = cur();
    if (!s) return;
    set_contour(s, n, xs, ys);
    s->pending = 1;
}

/* ReadTriple */
void _sartbkIsy75nFvFe0BLNokDrB1I9dK6n3fw6urx7MAHaf_v9wE(int *r, int *g, int *b)
{
    Shape *s = cur();
    *r = s ? s->r : 204;
    *g = s ? s->g : 204;
    *b = s ? s->b : 204;
}

/* WriteTriple */
void _sartbkIs375nFvFe0BLNokDr71I9dK6n3fw6urx7nAHaf_v9wE(int r, int g, int b)
{
    Shape *s = cur();
    if (!s) return;
    s->r = clampi(r, 0, 255);
    s->g = clampi(g, 0, 255);
    s->b = clampi(b, 0, 255);
    s->pending = 1;
}

/* GetWeight */
float _sartbkIsy7556zBerochyj4a63y8f8hf9EavnGijLAOhFLDoDo(void) { Shape *s = cur(); return s ? s->translation : 0.0f; }

/* SetWeight */
void _sartbkIs37556zBerochyj4a63y8f8hl9EavnGijLAOhFLDoDo(float value) { Shape *s = cur(); if (s) { s->translation = value; s->pending = 1; } }

/* GetAlpha */
float _sartbkIsy75Cbz6j0vt_zqG1CJI8lmeOdB0c04bj8KGMLagErO(void) { Shape *s = cur(); return s ? s->size : 1.0f; }

/* SetAlpha */
void _sartbkIs375Cbz6j0vt_zqG1COI8lmeOdB0c04bj8KqMLagErO(float value) { Shape *s = cur(); if (s) { s->size = value; s->pending = 1; } }

/* GetBeta */
float _sartbkIsy75eIk8j9oFDyx2kNe8GA9ld1kbAe8G04iM0xNz6L4(void) { Shape *s = cur(); return s ? s->stretching : 0.0f; }

/* SetBeta */
void _sartbkIs375eIk8j9oFDyx2kNe8GA9Nd1kbAe8G04iM0xNz6L4(float value) { Shape *s = cur(); if (s) { s->stretching = value; s->pending = 1; } }

/* GetGamma */
float _sartbkIsy75pGoFaevt_zqG1CJI8axAapN0c04bj8KGMLnh0o9(void) { Shape *s = cur(); return s ? s->swivel_x : 0.0f; }

/* SetGamma */
void _sartbkIs375pGoFaevt_zqG1COI8axAapN0c04bj8KqMLnh0o9(float value) { Shape *s = cur(); if (s) { s->swivel_x = value; s->pending = 1; } }

/* GetDelta */
float _sartbkIsy75pGoFagvt_zqG1CJI8axAapC0c04bj8KGMLnh0o9(void) { Shape *s = cur(); return s ? s->swivel_y : 0.0f; }

/* SetDelta */
void _sartbkIs375pGoFagvt_zqG1COI8axAapC0c04bj8KqMLnh0o9(float value) { Shape *s = cur(); if (s) { s->swivel_y = value; s->pending = 1; } }

/* GetRatio */
float _sartbkIsy75MGEwjMmylf82kNe8GA9ld1NNxJ4f5nulpxNz6L4(void) { Shape *s = cur(); return s ? s->mirror_shift : 0.0f; }

/* SetRatio */
void _sartbkIs375MGEwjMmylf82kNe8GA9Nd1NNxJ4f5nulpxNz6L4(float value) { Shape *s = cur(); if (s) { s->mirror_shift = value; s->pending = 1; } }

/* GetExposure */
float _sartbkIsy75gddFewJchCBwph08n644p3LxGuql0nsn0IJvnju(void) { Shape *s = cur(); return s ? s->emboss_front : 0.0f; }

/* SetExposure */
void _sartbkIs375gddFewJchCBwph08n644p3LxGFql0nsn0IJvnju(float value) { Shape *s = cur(); if (s) { s->emboss_front = value; s->pending = 1; } }

/* GetOrigin */
float _sartbkIsy75gddFewiGy3jmvFr4AG_ph1g_zs5olnaboc7qDBo(void) { Shape *s = cur(); return s ? s->emboss_back : 0.0f; }

/* SetOrigin */
void _sartbkIs375gddFewiGy3jmvFr4AG_ph1g_ss5olnaboc7qDBo(float value) { Shape *s = cur(); if (s) { s->emboss_back = value; s->pending = 1; } }


/* GetFlag */
int _sartbkIsy75CxAaaM1GlH22kNe8GA9ld16b69AffEupGxNz6L4(void) { Shape *s = cur(); return s ? s->mirror_on : 0; }

/* SetFlag */
void _sartbkIs375CxAaaM1GlH22kNe8GA9Nd16b69AffEupGxNz6L4(int value)
{ Shape *s = cur(); if (s) { s->mirror_on = value != 0; s->pending = 1; } }

/* GetLevel */
int _sartbkIsy75MGEwjMs_hBLldfxat143GLz_19y5sywgiLBNbNI(void) { Shape *s = cur(); return s ? s->mirror_axis : 0; }

/* SetLevel */
void _sartbkIs375MGEwjMs_hBLldfxat1j3GLz_19y5sywgiLBNbNI(int value)
{ Shape *s = cur(); if (s) { s->mirror_axis = clampi(value, 0, 2); s->pending = 1; } }

/* DrawSprite */
void _sartbkIsy75fF6BCHtk7ye2kNe8GA9ld15qh087AAvMzxNz6L4(float *x1, float *y1, float *z1, float *x2, float *y2, float *z2)
{
    bounds(x1, y1, x2, y2);
    *z1 = *z2 = 0.0f;
}

/* GetVersionString */
const char *_sartbkIsy75nKqHjmAc9NAyyKqyxF3iwxz3AMomzM1OyBwMfcA(void) { return "stand-in 1.0"; }

/* GetDescription */
const char *_sartbkIsy75_3dFemochyj2kNe8GA9ld1aMuHLI0k0MNxNz6L4(void) { return "Alnevia Designer (engine stand-in)"; }

/* Rebuild */
void _sartbkIsy758Kv6xzArb1jmabqIskMtcODuM7tHxBxEHmzxjpx(float *x1, float *y1, float *z1, float *x2, float *y2, float *z2)
{
    bounds(x1, y1, x2, y2);
    *z1 = *z2 = 0.0f;
}

/* DrawGrid */
void _sartbkIs37nAbGy0FMyzj8k3bFa4644p3LxGFqEFuMctn7my87(float x, float y, float z, int a, int b, int c, int d, int *rx, int *ry)
{
    (void)x; (void)y; (void)z; (void)a; (void)b; (void)c; (void)d;
    *rx = 0;
    *ry = 0;
}

/* GetVertexCount */
int _sartbkIsy75gddFewmGDH1FFFgIskMtcODuM7ovlcOAhejHtL6(void) { return cur() ? MAP_W : 0; }

/* GetPixelCount */
int _sartbkIsy75gddFewmGDHzmNNgiAG_ph1g_zs5olnabo97qdAr(void) { return cur() ? MAP_H : 0; }

/* SetVertices */
void _sartbkIsy75gddFewmGDHLldfxat143GCie55ByihlgiLBNbNI(float *values)
{
    Shape *s = cur();
    if (s && values) memcpy(values, s->map, sizeof s->map);
}

/* UploadPixels */
void _sartbkIs375gddFewmGDHLldfxat1j3GCie55ByihlgiLBNbNI(int n, float *values)
{
    Shape *s = cur();
    if (!s || !values || n <= 0) return;
    if (n > MAP_W * MAP_H) n = MAP_W * MAP_H;
    memcpy(s->map, values, sizeof(float) * n);
    s->pending = 1;
}

/* IsValid */
int _sartbkIsegqNiqGe1GeDqLldfxat10lnhK275p50hIgiLBNbNI(void) { return cur_shape >= 1 && cur_shape <= shape_count; }

/* NativeSetViewState (AlneviaPreviewControl) */
void _jaOk7iwwjGt4GkzNcxFEcFhNiisLF4sChd5EwpEaA01dsCjN1v(int draw_state, int anaglyph, int snapshot, int style,
                                                        float pan_x, float pan_y, float pan_z, float zoom)
{
    view_draw_state = draw_state;
    view_anaglyph = anaglyph;
    view_snapshot = snapshot;
    view_style = style;
    view_pan[0] = pan_x; view_pan[1] = pan_y; view_pan[2] = pan_z;
    view_zoom = zoom;
}

/* NativeUnproject (AlneviaPreviewControl) */
int _E7KEqNtKxneHGCu3Kf01HEkFfysqt2n9fEDgn5nAEF1Iv0HOwd(float ox, float oy, float oz, float scale,
                                                        float dx, float dy, float dz, int x, int y,
                                                        float rw, float rx_, float ry_, float rz_,
                                                        int width, int height, int anaglyph,
                                                        float *rx, float *ry, float *rz)
{
    float vx, vy;
    int i;
    (void)ox; (void)oy; (void)oz; (void)scale; (void)dx; (void)dy; (void)dz;
    (void)rw; (void)rx_; (void)ry_; (void)rz_; (void)anaglyph;
    if (width < 2 || height < 2) return 0;
    /* same steps as the preview's ScreenToView */
    vx = (float)x / (float)(width - 1) * 2.0f - 1.0f;
    vy = ((float)y - (float)(height - 1)) / (0.0f - (float)(height - 1)) * 2.0f - 1.0f;
    for (i = shape_count - 1; i >= 0; i--) {
        if (!inside(&shapes[i], vx, vy)) continue;
        cur_shape = i + 1;
        *rx = vx;
        *ry = vy;
        *rz = 0.0f;
        return 1;
    }
    return 0;
}
