/* Stand-in for the phone-controller's native library (native-lib-kw), which can't be had here.
 * It plays recorded skeleton frames from the text file that the setting SKELETON_FRAMES names:
 * one frame a line, "<people> <56 floats>": per person 14 (x, y) points in the order head,
 * shoulder-centre, left shoulder/elbow/wrist, right shoulder/elbow/wrist, left hip/knee/ankle,
 * right hip/knee/ankle, in pixels of a getWidth() x getHeight() picture. Each getSkeletonNum()
 * (polled once a game frame) moves to the next line, looping at the end. With no file, nobody is seen.
 * Lines that do not start with a number (such as "# ..." comments) are skipped.
 * The setting SKELETON_SECOND_DANCER (a number of pixels, unset by default) adds a second dancer to each frame
 * that holds one: the same dancer shifted that far to the right (to the left if negative).
 * Both settings are read again whenever either changes, so one process can switch between recordings.
 * A sample recording ships next to this file: sample-frames.txt (SKELETON_FRAMES=stubs/native/sample-frames.txt),
 * one dancer doing the seeded dance wudongqingchun, made from its body data at 30 frames a second; its y counts up
 * from the bottom edge, as the game's phone (Mobile) path reads y without flipping it. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define POINTS 56
#define MAX_FRAMES 20000

static float frames[MAX_FRAMES][POINTS];
static int people[MAX_FRAMES];
static int count = -1, current = -1;
static float shift;
static char settings[2][4096];

static void load(void)
{
    count = 0;
    current = -1;
    const char *path = getenv("SKELETON_FRAMES");
    const char *second = getenv("SKELETON_SECOND_DANCER");
    shift = second ? strtof(second, NULL) : 0;
    FILE *f = path ? fopen(path, "r") : NULL;
    if (!f) return;
    char line[4096];
    while (count < MAX_FRAMES && fgets(line, sizeof line, f)) {
        char *p = line, *end;
        long n = strtol(p, &end, 10);
        if (end == p) continue;
        p = end;
        memset(frames[count], 0, sizeof frames[count]);
        for (int i = 0; i < POINTS; i++) {
            float v = strtof(p, &end);
            if (end == p) break;
            frames[count][i] = v;
            p = end;
        }
        people[count++] = (int)n;
    }
    fclose(f);
}

/* Notes the two settings; true when they differ from the ones noted before. */
static int changed(void)
{
    const char *names[2] = { "SKELETON_FRAMES", "SKELETON_SECOND_DANCER" };
    int differ = 0;
    for (int i = 0; i < 2; i++) {
        const char *v = getenv(names[i]);
        if (strcmp(settings[i], v ? v : "") != 0) differ = 1;
        snprintf(settings[i], sizeof settings[i], "%s", v ? v : "");
    }
    return differ;
}

int getSkeletonNum(void)
{
    if (changed() || count < 0) load();
    if (count == 0) return 0;
    current = (current + 1) % count;
    return people[current] == 1 && shift != 0 ? 2 : people[current];
}

void getData(float *data)
{
    if (count <= 0 || current < 0) return;
    memcpy(data, frames[current], sizeof frames[current]);
    if (people[current] == 1 && shift != 0)
        for (int i = 0; i < POINTS / 2; i++) data[POINTS / 2 + i] = frames[current][i] + (i % 2 == 0 ? shift : 0);
}

int getWidth(void) { return 640; }
int getHeight(void) { return 480; }
int getOrientation(void) { return 0; }
