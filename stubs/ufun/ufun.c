/* Stand-in for the CAD host's native function libraries (not the host): only the calls the
 * add-in makes to them directly (SetCutLevelDialogV2). test.sh and start.sh build this file as
 * libufun.so and libufun_cam.so; the NXOpen stand-in copies them beside the add-in's assemblies,
 * where Mono finds them for DllImport("libufun.dll") and DllImport("libufun_cam.dll").
 * The cut levels are the NXOpen stand-in's own (UFCutLevels): it registers a function that
 * copies an operation's levels out, and load hands them on in the layout the add-in reads. */
#include <stdlib.h>

/* One level and an operation's levels, as the add-in reads them (CutLevelSingle, _CutLevelsStruct). */
typedef struct { double z_level; double local_cut_depth; unsigned int entity_tag; } cut_level;
typedef struct { int num_levels; cut_level *cut_levels; int num_top_off_levels; cut_level *top_off_levels; } cut_levels;

/* Copies at most capacity of an operation's levels (its top-off levels when top_off is 1) into
 * levels and returns how many it has. */
typedef int (*levels_of_fn)(unsigned int operation, int top_off, cut_level *levels, int capacity);

static int initialized;
static levels_of_fn levels_of;

/* Called by the NXOpen stand-in when its session is made. */
void stub_set_levels_of(levels_of_fn fn) { levels_of = fn; }

int UF_is_initialized(void) { return initialized; }
int UF_initialize(void) { initialized = 1; return 0; }
int UF_terminate(void) { initialized = 0; return 0; }

static cut_level *copy_levels(unsigned int operation, int top_off, int *count)
{
    *count = levels_of(operation, top_off, NULL, 0);
    cut_level *levels = calloc(*count > 0 ? *count : 1, sizeof *levels);
    levels_of(operation, top_off, levels, *count);
    return levels;
}

/* 1: no session has registered its cut levels. */
int UF_CUT_LEVELS_load(unsigned int operation, cut_levels **levels)
{
    if (levels_of == NULL) return 1;
    *levels = calloc(1, sizeof **levels);
    (*levels)->cut_levels = copy_levels(operation, 0, &(*levels)->num_levels);
    (*levels)->top_off_levels = copy_levels(operation, 1, &(*levels)->num_top_off_levels);
    return 0;
}

int UF_CUT_LEVELS_free(cut_levels **levels)
{
    free((*levels)->cut_levels);
    free((*levels)->top_off_levels);
    free(*levels);
    *levels = NULL;
    return 0;
}
