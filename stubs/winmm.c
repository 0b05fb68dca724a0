/* Stand-in for the Windows MCI (winmm): keeps each alias's state for the commands the program sends; plays no sound. */
#define _POSIX_C_SOURCE 200809L
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

/* MCI error codes used here (MCIERR_*). */
enum { E_UNKNOWN_KEYWORD = 259, E_UNKNOWN_COMMAND = 261, E_BAD_DEVICE = 263, E_UNSUPPORTED = 274,
       E_FILE_NOT_FOUND = 275, E_FILE_NOT_SAVED = 286, E_DUP_ALIAS = 289, E_INVALID_FILE = 296 };
enum { STOPPED, PLAYING, PAUSED, RECORDING };

typedef struct
{
    char alias[64];
    int used, mode, waveNew, volume;
    long length, pos;   /* ms; pos is the position at 'since' */
    double since;       /* clock (ms) when playing or recording began */
} Device;

static Device devices[16];

static double now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000.0 + ts.tv_nsec / 1e6;
}

/* Brings a playing or recording device up to date with the clock. */
static void update(Device* d)
{
    if (d->mode == PLAYING)
    {
        long p = d->pos + (long)(now_ms() - d->since);
        if (p >= d->length) { d->pos = d->length; d->mode = STOPPED; }
        else { d->pos = p; d->since = now_ms(); }
    }
    else if (d->mode == RECORDING)
    {
        d->length = d->pos = d->pos + (long)(now_ms() - d->since);
        d->since = now_ms();
    }
}

static unsigned long le32(const unsigned char* p) { return p[0] | p[1] << 8 | p[2] << 16 | (unsigned long)p[3] << 24; }

/* Length in ms of a WAV (from its header) or an MPEG layer III file (from its frames); -1 when neither. */
static long media_length(const unsigned char* b, long n)
{
    static const int br1[16] = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 0 };
    static const int br2[16] = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160, 0 };
    static const int sr[3] = { 44100, 48000, 32000 };
    double seconds = 0;
    long i = 0, frames = 0;
    if (n >= 12 && !memcmp(b, "RIFF", 4) && !memcmp(b + 8, "WAVE", 4))
    {
        unsigned long rate = 0;
        for (i = 12; i + 8 <= n; i += 8 + ((le32(b + i + 4) + 1) & ~1UL))
        {
            unsigned long size = le32(b + i + 4);
            if (!memcmp(b + i, "fmt ", 4) && i + 16 <= n) rate = le32(b + i + 16);
            if (!memcmp(b + i, "data", 4) && rate)
            {
                if (size > (unsigned long)(n - i - 8)) size = n - i - 8;
                return (long)(size * 1000.0 / rate);
            }
        }
        return -1;
    }
    if (n >= 10 && !memcmp(b, "ID3", 3))
        i = 10 + ((b[6] & 127) << 21 | (b[7] & 127) << 14 | (b[8] & 127) << 7 | (b[9] & 127)) + ((b[5] & 0x10) ? 10 : 0);
    while (i + 4 <= n)
    {
        const unsigned char* h = b + i;
        int ver = (h[1] >> 3) & 3, bri = h[2] >> 4, sri = (h[2] >> 2) & 3;
        if (h[0] != 0xFF || (h[1] & 0xE0) != 0xE0 || ver == 1 || ((h[1] >> 1) & 3) != 1 || bri == 0 || bri == 15 || sri == 3)
        {
            i++;    /* not a layer III frame header: look for the next sync */
            continue;
        }
        int rate = sr[sri] >> (ver == 3 ? 0 : ver == 2 ? 1 : 2);
        int samples = ver == 3 ? 1152 : 576;
        long len = (long)samples / 8 * (ver == 3 ? br1[bri] : br2[bri]) * 1000 / rate + ((h[2] >> 1) & 1);
        if (i + len > n) break;
        long side = ver == 3 ? ((h[3] >> 6) == 3 ? 17 : 32) : ((h[3] >> 6) == 3 ? 9 : 17);
        int info = frames == 0 && 4 + side + 4 <= len && (!memcmp(h + 4 + side, "Xing", 4) || !memcmp(h + 4 + side, "Info", 4));
        if (!info) seconds += (double)samples / rate;  /* the LAME/Xing header frame holds no audio */
        frames++;
        i += len;
    }
    return frames ? (long)(seconds * 1000 + 0.5) : -1;
}

static int open_file(Device* d, const char* path)
{
    FILE* f = fopen(path, "rb");
    if (!f) return E_FILE_NOT_FOUND;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    unsigned char* b = malloc(n > 0 ? n : 1);
    fseek(f, 0, SEEK_SET);
    n = b ? (long)fread(b, 1, n, f) : 0;
    fclose(f);
    d->length = b ? media_length(b, n) : -1;
    free(b);
    return d->length < 0 ? E_INVALID_FILE : 0;
}

/* Writes a silent 16-bit PCM mono 8000 Hz WAV of the given length. */
static int save_wav(const char* path, long ms)
{
    unsigned long bytes = (unsigned long)ms * 16, v[] = { 36 + bytes, 16, 0x10001, 8000, 16000, 0x100002, bytes };
    unsigned char h[44], zero[4096] = { 0 };
    FILE* f = fopen(path, "wb");
    if (!f) return E_FILE_NOT_SAVED;
    memcpy(h, "RIFF....WAVEfmt ....................data....", 44);
    int at[] = { 4, 16, 20, 24, 28, 32, 40 };
    for (int k = 0; k < 7; k++)
        for (int j = 0; j < 4; j++) h[at[k] + j] = (unsigned char)(v[k] >> (8 * j));
    fwrite(h, 1, 44, f);
    for (unsigned long done = 0; done < bytes; done += sizeof zero)
        fwrite(zero, 1, bytes - done < sizeof zero ? bytes - done : sizeof zero, f);
    return fclose(f) ? E_FILE_NOT_SAVED : 0;
}

/* Splits a command into words; "quoted text" is one word. */
static int split(char* s, char** w, int max)
{
    int n = 0;
    while (*s && n < max)
    {
        while (*s == ' ' || *s == '\t') s++;
        if (!*s) break;
        if (*s == '"') { w[n++] = ++s; while (*s && *s != '"') s++; }
        else { w[n++] = s; while (*s && *s != ' ' && *s != '\t') s++; }
        if (*s) *s++ = 0;
    }
    return n;
}

static Device* find(const char* alias)
{
    for (int k = 0; k < 16; k++)
        if (devices[k].used && !strcasecmp(devices[k].alias, alias)) return &devices[k];
    return NULL;
}

int mciSendStringA(const char* command, char* ret, int retLen, void* hwnd)
{
    char buf[1024], *w[16];
    (void)hwnd;
    if (ret && retLen > 0) ret[0] = 0;
    if (!command) return E_UNKNOWN_COMMAND;
    snprintf(buf, sizeof buf, "%s", command);
    int n = split(buf, w, 16);
    if (n < 2) return E_UNKNOWN_COMMAND;
    if (!strcasecmp(w[0], "open"))
    {
        const char* alias = w[1];
        for (int k = 2; k + 1 < n; k++)
            if (!strcasecmp(w[k], "alias")) alias = w[k + 1];
        if (find(alias)) return E_DUP_ALIAS;
        Device* d = NULL;
        for (int k = 0; k < 16 && !d; k++)
            if (!devices[k].used) d = &devices[k];
        if (!d) return E_UNSUPPORTED;
        memset(d, 0, sizeof *d);
        d->waveNew = !strcasecmp(w[1], "new");
        int err = d->waveNew ? 0 : open_file(d, w[1]);
        if (err) return err;
        snprintf(d->alias, sizeof d->alias, "%s", alias);
        d->used = 1;
        d->volume = 1000;
        return 0;
    }
    Device* d = find(w[1]);
    if (!d) return E_BAD_DEVICE;
    update(d);
    const char* a2 = n > 2 ? w[2] : "";
    if (!strcasecmp(w[0], "close")) d->used = 0;
    else if (!strcasecmp(w[0], "play"))
    {
        if (!strcasecmp(a2, "from") && n > 3) d->pos = atol(w[3]);
        if (d->pos > d->length) d->pos = d->length;
        if (d->pos < 0) d->pos = 0;
        d->mode = d->pos < d->length ? PLAYING : STOPPED;
        d->since = now_ms();
    }
    else if (!strcasecmp(w[0], "pause")) d->mode = d->mode == PLAYING ? PAUSED : d->mode;
    else if (!strcasecmp(w[0], "stop")) d->mode = STOPPED;
    else if (!strcasecmp(w[0], "seek") && !strcasecmp(a2, "to") && n > 3)
    {
        d->pos = !strcasecmp(w[3], "start") ? 0 : !strcasecmp(w[3], "end") ? d->length : atol(w[3]);
        d->pos = d->pos < 0 ? 0 : d->pos > d->length ? d->length : d->pos;
        d->mode = STOPPED;
    }
    else if (!strcasecmp(w[0], "set") && n > 4 && !strcasecmp(a2, "time") && !strcasecmp(w[3], "format")
             && (!strcasecmp(w[4], "milliseconds") || !strcasecmp(w[4], "ms"))) { }
    else if (!strcasecmp(w[0], "setaudio") && n > 4 && !strcasecmp(a2, "volume") && !strcasecmp(w[3], "to"))
        d->volume = atoi(w[4]);
    else if (!strcasecmp(w[0], "status") && n > 2)
    {
        static const char* modes[] = { "stopped", "playing", "paused", "recording" };
        char out[32];
        if (!strcasecmp(a2, "length")) snprintf(out, sizeof out, "%ld", d->length);
        else if (!strcasecmp(a2, "position")) snprintf(out, sizeof out, "%ld", d->pos);
        else if (!strcasecmp(a2, "mode")) snprintf(out, sizeof out, "%s", modes[d->mode]);
        else if (!strcasecmp(a2, "volume")) snprintf(out, sizeof out, "%d", d->volume);
        else return E_UNKNOWN_KEYWORD;
        if (ret && retLen > 0) snprintf(ret, retLen, "%s", out);
    }
    else if (!strcasecmp(w[0], "record"))
    {
        if (!d->waveNew) return E_UNSUPPORTED;
        d->mode = RECORDING;
        d->since = now_ms();
    }
    else if (!strcasecmp(w[0], "save") && n > 2)
        return d->waveNew ? save_wav(a2, d->length) : E_UNSUPPORTED;
    else return strcasecmp(w[0], "set") && strcasecmp(w[0], "setaudio") && strcasecmp(w[0], "seek")
                ? E_UNKNOWN_COMMAND : E_UNKNOWN_KEYWORD;
    return 0;
}

int mciSendString(const char* command, char* ret, int retLen, void* hwnd)
{
    return mciSendStringA(command, ret, retLen, hwnd);
}
