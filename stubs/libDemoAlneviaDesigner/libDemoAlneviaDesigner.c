/*
 * Stand-in for the maker's native modelling engine (libDemoAlneviaDesigner.dll).
 *
 * It keeps the model in memory (shapes with their contour, rotation, values
 * and emboss map, groups, what waits for a merge, resolution) and answers
 * the project's calls from that state. It has no geometry, no rendering and
 * no export: the engine's folder and the view state are taken and not kept,
 * and a pick tests the point against the contours. Only the exports the
 * project calls are here, each named by the EntryPoint the C# side declares;
 * the comment above it gives the C# member it binds to.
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

static Shape *cur(void) { return cur_shape > 0 ? &shapes[cur_shape - 1] : NULL; }

static void free_shape(Shape *s) { free(s->xs); free(s->ys); s->xs = s->ys = NULL; s->n = 0; }

static void set_contour(Shape *s, int n, const float *xs, const float *ys)
{
    free_shape(s);
    if (n <= 0) return;         /* ToggleOutlineMode hands over no points */
    s->xs = malloc(sizeof(float) * n);
    s->ys = malloc(sizeof(float) * n);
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

static int inside(const Shape *s, float x, float y)
{
    int i, j, in = 0;
    for (i = 0, j = s->n - 1; i < s->n; j = i++)
        if ((s->ys[i] > y) != (s->ys[j] > y) &&
            x < (s->xs[j] - s->xs[i]) * (y - s->ys[i]) / (s->ys[j] - s->ys[i]) + s->xs[i])
            in = !in;
    return in;
}

/* SetDirectory: the engine's folder; the stand-in reads no files from it */
void _sartbkIsLwiirNHBbj0AGAz3roO8wqw0rer64Fu9OpFBh4FbwE(char *buffer) { (void)buffer; }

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

/* SetRotation */
int _sartbkIs375O6a_b2hGrBC6JiCi48rtCuOaiAhcaio0njf8B2p(float w, float x, float y, float z)
{
    Shape *s = cur();
    if (!s) return 0;
    s->rot[0] = w; s->rot[1] = x; s->rot[2] = y; s->rot[3] = z;
    s->pending = 1;
    return 1;
}

/* GetRotation */
int _sartbkIsy75O6a_b2hGrBC6JiCi48rtCuOaiAhBaio0njf8B2p(float *w, float *x, float *y, float *z)
{
    Shape *s = cur();
    *w = s ? s->rot[0] : 1.0f;
    *x = s ? s->rot[1] : 0.0f;
    *y = s ? s->rot[2] : 0.0f;
    *z = s ? s->rot[3] : 0.0f;
    return s != NULL;
}

/* RemoveGroup */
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

/* GetShapeCount */
int _sartbkIsy75LKAzjMD4_j8ei0NBmI_19KFg3zrAlo4dicNreer(void) { return shape_count; }

/* SetCurrentShape */
void _sartbkIs375O6a_bNAcAyx2kNe8GA9Nd1Bznmgz7GgM0xNz6L4(int value) { cur_shape = value; }

/* GetCurrentShape */
int _sartbkIsy75O6a_bNAcAyx2kNe8GA9ld1Bznmgz7GgM0xNz6L4(void) { return cur_shape; }

/* GetPendingCount */
int _sartbkIsy755F6djkA_rLxIoKgJeB0tCuOaiAhBaiwLlijOp8c(void)
{
    int i, n = removed_pending;
    for (i = 0; i < shape_count; i++) n += shapes[i].pending;
    return n;
}

/* AddGroup */
void _sartbkIs3yIh7raat5J7kJgiaqlhqtElMFj_eJCyK9t_2318A3(void) { cur_group = group_count++; }

/* AddShapeFromOutline */
void _sartbkIsLw3h66AjF_ilxpIcMh4n8GtCuOaiAhruz_0l4CwDaI(int n, float *xs, float *ys, float w, float x, float y, float z)
{
    Shape *s;
    if (shape_count == shape_cap) {
        int cap = shape_cap ? shape_cap * 2 : 8;
        shapes = realloc(shapes, sizeof(Shape) * cap);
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

/* RemoveShape */
void _sartbkIsG7ANqqy0FMy7LC6JE62npksduaapnhtMpAis_I1uew(void)
{
    if (!cur_shape) return;
    remove_shape(cur_shape - 1);
    if (cur_shape > shape_count) cur_shape = shape_count;
}

/* GetCurrentGroup */
int _sartbkIsy75LKAzjMD4bk87z0NBmI_19KFg3zrAlo4di_DwL5r(void) { return cur_group; }

/* SetCurrentGroup */
void _sartbkIs375CizbjNAcAyx2kNe8GA9Nd167188z7GgM0xNz6L4(int value) { cur_group = value; }

/* GetGroupCount */
int _sartbkIsy75CizbjNAcAyx2kNe8GA9ld167188z7GgM0xNz6L4(void) { return group_count; }

/* GetOperator */
int _sartbkIsy75rrqwg9gc9NAyyKqyxF3ryBpIpaomzM1OyBwMfcG(void) { Shape *s = cur(); return s ? s->op : 0; }

/* SetOperator */
void _sartbkIs375rrqwg9gc9NAyyKqynF3ryBpIpaomzM1OyBwFfcG(int value)
{ Shape *s = cur(); if (s) { s->op = value; s->pending = 1; } }

/* GetResolution */
int _sartbkIsy75eJqFj9uahCLldfxat143GO025aeCbqEgiLBNbNI(void) { return resolution; }

/* SetResolution */
void _sartbkIs375eJqFj9uahCLldfxat1j3GO025aeCbqEgiLBNbNI(int value) { resolution = value; }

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

/* BeginOutlineRead */
void _sartbkIs3wnAvvFD9gJmJzOiy0IskMtcODcnptKNc0N8CqlAzm(void) {}

/* GetOutlinePointCount */
int _sartbkIsy75nFrHj9hrh6p2kNe8GA9ld1wqFA4kKt0inxNz6L4(void) { Shape *s = cur(); return s ? s->n : 0; }

/* GetOutline */
void _sartbkIsy75nFrHj9hh3ck6hGF0oDCtMpEgd4Fu9OpFB0LAJaO(float *xs, float *ys)
{
    Shape *s = cur();
    if (!s || s->n == 0) return;
    memcpy(xs, s->xs, sizeof(float) * s->n);
    memcpy(ys, s->ys, sizeof(float) * s->n);
}

/* EndOutlineRead */
void _sartbkIsewDnFrHj9h25fqeproO8wqw0Gesva8mHfc38s727wE(void) {}

/* SetOutline */
void _sartbkIs375nFrHj9hh3ck6hGF2oDCtMpEgd4Fu9OpFBxLAJaO(int n, float *xs, float *ys)
{
    Shape *s = cur();
    if (!s) return;
    set_contour(s, n, xs, ys);
    s->pending = 1;
}

/* GetColor */
void _sartbkIsy75nFvFe0BLNokDrB1I9dK6n3fw6urx7MAHaf_v9wE(int *r, int *g, int *b)
{
    Shape *s = cur();
    *r = s ? s->r : 204;
    *g = s ? s->g : 204;
    *b = s ? s->b : 204;
}

/* SetColor */
void _sartbkIs375nFvFe0BLNokDr71I9dK6n3fw6urx7nAHaf_v9wE(int r, int g, int b)
{
    Shape *s = cur();
    if (!s) return;
    s->r = r;
    s->g = g;
    s->b = b;
    s->pending = 1;
}

/* GetTranslation */
float _sartbkIsy7556zBerochyj4a63y8f8hf9EavnGijLAOhFLDoDo(void) { Shape *s = cur(); return s ? s->translation : 0.0f; }

/* SetTranslation */
void _sartbkIs37556zBerochyj4a63y8f8hl9EavnGijLAOhFLDoDo(float value) { Shape *s = cur(); if (s) { s->translation = value; s->pending = 1; } }

/* GetSize */
float _sartbkIsy75Cbz6j0vt_zqG1CJI8lmeOdB0c04bj8KGMLagErO(void) { Shape *s = cur(); return s ? s->size : 1.0f; }

/* SetSize */
void _sartbkIs375Cbz6j0vt_zqG1COI8lmeOdB0c04bj8KqMLagErO(float value) { Shape *s = cur(); if (s) { s->size = value; s->pending = 1; } }

/* GetStretching */
float _sartbkIsy75eIk8j9oFDyx2kNe8GA9ld1kbAe8G04iM0xNz6L4(void) { Shape *s = cur(); return s ? s->stretching : 0.0f; }

/* SetStretching */
void _sartbkIs375eIk8j9oFDyx2kNe8GA9Nd1kbAe8G04iM0xNz6L4(float value) { Shape *s = cur(); if (s) { s->stretching = value; s->pending = 1; } }

/* GetXSwivel */
float _sartbkIsy75pGoFaevt_zqG1CJI8axAapN0c04bj8KGMLnh0o9(void) { Shape *s = cur(); return s ? s->swivel_x : 0.0f; }

/* SetXSwivel */
void _sartbkIs375pGoFaevt_zqG1COI8axAapN0c04bj8KqMLnh0o9(float value) { Shape *s = cur(); if (s) { s->swivel_x = value; s->pending = 1; } }

/* GetYSwivel */
float _sartbkIsy75pGoFagvt_zqG1CJI8axAapC0c04bj8KGMLnh0o9(void) { Shape *s = cur(); return s ? s->swivel_y : 0.0f; }

/* SetYSwivel */
void _sartbkIs375pGoFagvt_zqG1COI8axAapC0c04bj8KqMLnh0o9(float value) { Shape *s = cur(); if (s) { s->swivel_y = value; s->pending = 1; } }

/* GetMirrorShift */
float _sartbkIsy75MGEwjMmylf82kNe8GA9ld1NNxJ4f5nulpxNz6L4(void) { Shape *s = cur(); return s ? s->mirror_shift : 0.0f; }

/* SetMirrorShift */
void _sartbkIs375MGEwjMmylf82kNe8GA9Nd1NNxJ4f5nulpxNz6L4(float value) { Shape *s = cur(); if (s) { s->mirror_shift = value; s->pending = 1; } }

/* GetEmbossFront */
float _sartbkIsy75gddFewJchCBwph08n644p3LxGuql0nsn0IJvnju(void) { Shape *s = cur(); return s ? s->emboss_front : 0.0f; }

/* SetEmbossFront */
void _sartbkIs375gddFewJchCBwph08n644p3LxGFql0nsn0IJvnju(float value) { Shape *s = cur(); if (s) { s->emboss_front = value; s->pending = 1; } }

/* GetEmbossBack */
float _sartbkIsy75gddFewiGy3jmvFr4AG_ph1g_zs5olnaboc7qDBo(void) { Shape *s = cur(); return s ? s->emboss_back : 0.0f; }

/* SetEmbossBack */
void _sartbkIs375gddFewiGy3jmvFr4AG_ph1g_ss5olnaboc7qDBo(float value) { Shape *s = cur(); if (s) { s->emboss_back = value; s->pending = 1; } }


/* GetMirror */
int _sartbkIsy75CxAaaM1GlH22kNe8GA9ld16b69AffEupGxNz6L4(void) { Shape *s = cur(); return s ? s->mirror_on : 0; }

/* SetMirror */
void _sartbkIs375CxAaaM1GlH22kNe8GA9Nd16b69AffEupGxNz6L4(int value)
{ Shape *s = cur(); if (s) { s->mirror_on = value != 0; s->pending = 1; } }

/* GetMirrorAxis */
int _sartbkIsy75MGEwjMs_hBLldfxat143GLz_19y5sywgiLBNbNI(void) { Shape *s = cur(); return s ? s->mirror_axis : 0; }

/* SetMirrorAxis */
void _sartbkIs375MGEwjMs_hBLldfxat1j3GLz_19y5sywgiLBNbNI(int value)
{ Shape *s = cur(); if (s) { s->mirror_axis = value; s->pending = 1; } }

/* GetVersionString */
const char *_sartbkIsy75nKqHjmAc9NAyyKqyxF3iwxz3AMomzM1OyBwMfcA(void) { return "stand-in 1.0"; }

/* GetDescription */
const char *_sartbkIsy75_3dFemochyj2kNe8GA9ld1aMuHLI0k0MNxNz6L4(void) { return "Alnevia Designer (engine stand-in)"; }

/* GetEmbossMapWidth */
int _sartbkIsy75gddFewmGDH1FFFgIskMtcODuM7ovlcOAhejHtL6(void) { return cur() ? MAP_W : 0; }

/* GetEmbossMapHeight */
int _sartbkIsy75gddFewmGDHzmNNgiAG_ph1g_zs5olnabo97qdAr(void) { return cur() ? MAP_H : 0; }

/* GetEmbossMap */
void _sartbkIsy75gddFewmGDHLldfxat143GCie55ByihlgiLBNbNI(float *values)
{
    Shape *s = cur();
    if (s) memcpy(values, s->map, sizeof s->map);
}

/* SetEmbossMap */
void _sartbkIs375gddFewmGDHLldfxat1j3GCie55ByihlgiLBNbNI(int n, float *values)
{
    Shape *s = cur();
    if (!s) return;
    if (n > MAP_W * MAP_H) n = MAP_W * MAP_H;
    memcpy(s->map, values, sizeof(float) * n);
    s->pending = 1;
}

/* NativeSetViewState (AlneviaPreviewControl) */
void _jaOk7iwwjGt4GkzNcxFEcFhNiisLF4sChd5EwpEaA01dsCjN1v(int draw_state, int anaglyph, int snapshot, int style,
                                                        float pan_x, float pan_y, float pan_z, float zoom)
{
    /* the stand-in draws nothing, so it keeps none of the view state */
    (void)draw_state; (void)anaglyph; (void)snapshot; (void)style;
    (void)pan_x; (void)pan_y; (void)pan_z; (void)zoom;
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
