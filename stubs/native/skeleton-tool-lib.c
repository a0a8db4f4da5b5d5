/* Stand-in for the camera's skeleton-detection library (SkeletonTool-lib), which can't be had here. SkeletonTools hands
 * it each camera picture (detectSkeleton, detectSkeletonPtr) and reads back the bodies found (getSkeletalPoint).
 * No pixel is looked at: each picture brings the next frame of the recording that SKELETON_FRAMES names, read by
 * native-lib-kw.c, which is built into this library too (see Stubs.csproj), so the camera sees the phone's dancer.
 * The points are given as the callers read them: key points in SkeletonTools' order (head, neck, then left and right
 * shoulder, elbow, wrist, hip, knee, ankle in turn), each 0..1 of the recording's getWidth() x getHeight() picture
 * (SkeletonTools scales them to its detection size and, like the phone path, keeps y as it comes), x turned over when
 * the caller asks for a mirror. */
#include <string.h>

int getSkeletonNum(void);
void getData(float *data);
int getWidth(void);
int getHeight(void);

typedef struct { float x, y; int isVisible; } point;
typedef struct { int id; point keyPoints[14]; int keyPointsCount; } bodyInfo;
typedef struct { bodyInfo bodys[2]; int bodyCount; } humanAction;

/* Key point k is point FROM[k] of a recorded person (head, shoulder-centre, left shoulder/elbow/wrist, right
 * shoulder/elbow/wrist, left hip/knee/ankle, right hip/knee/ankle). */
static const int FROM[14] = { 0, 1, 2, 5, 3, 6, 4, 7, 8, 11, 9, 12, 10, 13 };
static humanAction found;

static void detect(int mirror)
{
    float xy[56];
    int people = getSkeletonNum();
    if (people > 2) people = 2;
    memset(&found, 0, sizeof found);
    if (people > 0) getData(xy);
    for (int p = 0; p < people; p++) {
        found.bodys[p].id = p + 1;
        found.bodys[p].keyPointsCount = 14;
        for (int k = 0; k < 14; k++) {
            float x = xy[p * 28 + FROM[k] * 2] / getWidth(), y = xy[p * 28 + FROM[k] * 2 + 1] / getHeight();
            found.bodys[p].keyPoints[k] = (point){ mirror ? 1 - x : x, y, 1 };
        }
    }
    found.bodyCount = people;
}

void detectSkeleton(const unsigned char *data, int width, int height, int rotation, int mirror) { detect(mirror); }
void detectSkeletonPtr(const void *data, int width, int height, int rotation, int mirror) { detect(mirror); }
void getSkeletalPoint(humanAction *result) { *result = found; }
