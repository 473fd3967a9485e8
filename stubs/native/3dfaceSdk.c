/* Stand-in for the VTS 3D-face engine (3dfaceSdk.dll): a plain engine with the VTS_3dface_*
 * functions. It finds one face box (the region that stands out from the frame's border colour),
 * makes a 2048-float feature vector from the box's pixels, and compares two vectors.
 * Result layout, as V3DFace reads it: int count, then per face a record of SIZE_PERSON bytes:
 * int x, y, w, h; double score; ...; float roll, yaw, pitch at 64..76; the features in the
 * record's last 8192 bytes. */
#include <math.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define FEATURES 2048
#define FEAT_W 32
#define FEAT_H 64
#define SIZE_PERSON (96 + FEATURES * 4)
#define MAX_FACES 4
#define SIZE_RESULT (4 + MAX_FACES * SIZE_PERSON)

static unsigned char result[SIZE_RESULT];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

int VTS_3dface_Init(void) { return 0; }
int VTS_3dface_SizePerson(void) { return SIZE_PERSON; }
int VTS_3dface_SizeResult(void) { return SIZE_RESULT; }

static int faces(void)
{
    int32_t n;
    memcpy(&n, result, 4);
    return n;
}

int VTS_3dface_Number(void)
{
    pthread_mutex_lock(&lock);
    int n = faces();
    pthread_mutex_unlock(&lock);
    return n;
}

static double luma(const unsigned char *bgr)
{
    return 0.114 * bgr[0] + 0.587 * bgr[1] + 0.299 * bgr[2];
}

/* rgb24: width*height pixels of 3 bytes (B, G, R), rows without padding */
int VTS_3dface_Task(void *id, unsigned char *rgb24, unsigned int width, unsigned int height, unsigned int type)
{
    (void)id;
    (void)type;
    if (!rgb24 || width < 16 || height < 16)
        return 0;
    double border = 0;
    unsigned int count = 0;
    for (unsigned int x = 0; x < width; x++, count += 2)
        border += luma(rgb24 + 3 * x) + luma(rgb24 + 3 * ((height - 1) * width + x));
    for (unsigned int y = 0; y < height; y++, count += 2)
        border += luma(rgb24 + 3 * (y * width)) + luma(rgb24 + 3 * (y * width + width - 1));
    border /= count;

    int left = width, top = height, right = -1, bottom = -1;
    long inside = 0;
    for (unsigned int y = 0; y < height; y++)
        for (unsigned int x = 0; x < width; x++)
            if (fabs(luma(rgb24 + 3 * (y * width + x)) - border) > 40) {
                inside++;
                if ((int)x < left) left = x;
                if ((int)x > right) right = x;
                if ((int)y < top) top = y;
                if ((int)y > bottom) bottom = y;
            }

    pthread_mutex_lock(&lock);
    memset(result, 0, sizeof result);
    int w = right - left + 1, h = bottom - top + 1;
    if (right >= 0 && w >= 16 && h >= 16 && inside * 100 >= (long)width * height) {
        unsigned char *person = result + 4;
        int32_t box[4] = { left, top, w, h };
        double score = (double)inside / ((double)w * h);
        memcpy(person, box, sizeof box);
        memcpy(person + 16, &score, sizeof score);
        float *feature = (float *)(person + SIZE_PERSON - FEATURES * 4);
        double mean = 0, norm = 0;
        for (int fy = 0; fy < FEAT_H; fy++)
            for (int fx = 0; fx < FEAT_W; fx++) {
                int x = left + (fx * w) / FEAT_W, y = top + (fy * h) / FEAT_H;
                feature[fy * FEAT_W + fx] = (float)luma(rgb24 + 3 * (y * width + x));
                mean += feature[fy * FEAT_W + fx];
            }
        mean /= FEATURES;
        for (int i = 0; i < FEATURES; i++) {
            feature[i] -= (float)mean;
            norm += (double)feature[i] * feature[i];
        }
        norm = sqrt(norm) > 0 ? sqrt(norm) : 1;
        for (int i = 0; i < FEATURES; i++)
            feature[i] = (float)(feature[i] / norm);
        int32_t one = 1;
        memcpy(result, &one, 4);
    }
    pthread_mutex_unlock(&lock);
    return 1;
}

int VTS_3dface_Result(void *buffer, unsigned int maxNum, unsigned int timeout_ms)
{
    (void)timeout_ms;
    pthread_mutex_lock(&lock);
    int n = faces();
    if (n > (int)maxNum)
        n = maxNum;
    memcpy(buffer, result, 4 + n * SIZE_PERSON);
    pthread_mutex_unlock(&lock);
    return n;
}

/* similarity of two feature vectors, 0..100 */
float VTS_3dface_Calcd(float *a, float *b)
{
    double dot = 0, na = 0, nb = 0;
    for (int i = 0; i < FEATURES; i++) {
        dot += (double)a[i] * b[i];
        na += (double)a[i] * a[i];
        nb += (double)b[i] * b[i];
    }
    if (na == 0 || nb == 0)
        return 0;
    double cosine = dot / sqrt(na * nb);
    return cosine > 0 ? (float)(cosine * 100) : 0;
}
