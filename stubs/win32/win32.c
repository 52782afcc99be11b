/*
 * Stand-in for the Windows API (kernel32, user32, ole32) that Mono on Linux lacks, used so the
 * gateway runs under Mono. It does the real work from its inputs:
 *   kernel32: GetPrivateProfileStringW reads the ini file ([section], key=value; backslashes in
 *             the path become '/'), OpenProcess/WaitForSingleObject wait for a real pid to end,
 *             GetCurrentThreadId.
 *   user32:   AllowSetForegroundWindow, and a per-thread message queue for
 *             GetMessageW/TranslateMessage/DispatchMessageW/PostThreadMessageW.
 *   ole32:    CoRegisterClassObject/CoResumeClassObjects/CoRevokeClassObject keep the registered
 *             class factories, and CoCreateInstance in the same process calls the factory's
 *             CreateInstance (vtable slot 3).
 * Build (one library, found by Mono as libkernel32.so / libuser32.so / libole32.so through
 * LD_LIBRARY_PATH):
 *   mkdir -p stubs/win32/out
 *   gcc -shared -fPIC -O2 -o stubs/win32/out/libkernel32.so stubs/win32/win32.c -lpthread
 *   ln -sf libkernel32.so stubs/win32/out/libuser32.so
 *   ln -sf libkernel32.so stubs/win32/out/libole32.so
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/syscall.h>
#include <time.h>
#include <unistd.h>

typedef uint16_t WCHAR;
typedef int32_t HRESULT;

/* ---- kernel32: ini file ---- */

static char *to_utf8(const WCHAR *w)
{
    size_t n = 0, i = 0;
    if (!w) return NULL;
    while (w[n]) n++;
    char *s = malloc(n * 3 + 1), *p = s;
    while (i < n) {
        uint32_t c = w[i++];
        if (c >= 0xD800 && c < 0xDC00 && i < n && w[i] >= 0xDC00 && w[i] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (w[i++] - 0xDC00);
        if (c < 0x80) *p++ = c;
        else if (c < 0x800) { *p++ = 0xC0 | c >> 6; *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | c >> 12; *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | c >> 18; *p++ = 0x80 | (c >> 12 & 0x3F); *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return s;
}

/* Copies UTF-8 s into out (size chars, NUL included) as UTF-16; returns chars written. */
static int to_utf16(const char *s, WCHAR *out, int size)
{
    const unsigned char *p = (const unsigned char *)s;
    int n = 0;
    if (!out || size <= 0) return 0;
    while (*p && n < size - 1) {
        uint32_t c = *p++;
        int extra = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (extra) c &= 0x3F >> extra;
        while (extra-- && (*p & 0xC0) == 0x80) c = c << 6 | (*p++ & 0x3F);
        if (c >= 0x10000) {
            if (n + 2 > size - 1) break;
            c -= 0x10000;
            out[n++] = 0xD800 + (c >> 10);
            out[n++] = 0xDC00 + (c & 0x3FF);
        } else {
            out[n++] = c;
        }
    }
    out[n] = 0;
    return n;
}

static char *trim(char *s)
{
    char *e = s + strlen(s);
    while (*s && isspace((unsigned char)*s)) s++;
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

/* Returns the value of key in section (malloc'd), or NULL when file, section or key is absent. */
static char *ini_lookup(const char *path, const char *section, const char *key)
{
    char line[4096], *found = NULL;
    int in_section = 0;
    FILE *f = fopen(path, "r");
    if (!f) return NULL;
    while (!found && fgets(line, sizeof line, f)) {
        char *l = line;
        if ((unsigned char)l[0] == 0xEF && (unsigned char)l[1] == 0xBB && (unsigned char)l[2] == 0xBF) l += 3;
        l = trim(l);
        if (*l == '[') {
            char *end = strchr(l, ']');
            if (end) *end = 0;
            in_section = strcasecmp(trim(l + 1), section) == 0;
        } else if (in_section && *l != ';') {
            char *eq = strchr(l, '=');
            if (!eq) continue;
            *eq = 0;
            if (strcasecmp(trim(l), key) == 0) found = strdup(trim(eq + 1));
        }
    }
    fclose(f);
    return found;
}

int GetPrivateProfileStringW(const WCHAR *section, const WCHAR *key, const WCHAR *def,
                             WCHAR *out, int size, const WCHAR *file)
{
    char *s = to_utf8(section), *k = to_utf8(key), *d = to_utf8(def), *path = to_utf8(file);
    char *value = NULL, *c;
    int n;
    if (path) for (c = path; *c; c++) if (*c == '\\') *c = '/';
    if (s && k && path) value = ini_lookup(path, s, k);
    n = to_utf16(value ? value : d ? trim(d) : "", out, size);
    free(s); free(k); free(d); free(path); free(value);
    return n;
}

/* ---- kernel32: processes and threads ---- */

void *OpenProcess(uint32_t rights, int inherit, int pid)
{
    char p[64];
    snprintf(p, sizeof p, "/proc/%d", pid);
    return (pid > 0 && access(p, F_OK) == 0) ? (void *)(intptr_t)pid : NULL;
}

/* A process has ended when /proc/pid is gone or only its zombie entry is left. */
static int process_ended(int pid)
{
    char p[64], buf[512], *r;
    FILE *f;
    snprintf(p, sizeof p, "/proc/%d/stat", pid);
    if (!(f = fopen(p, "r"))) return 1;
    r = fgets(buf, sizeof buf, f);
    fclose(f);
    r = r ? strrchr(buf, ')') : NULL;
    return r && (r[2] == 'Z' || r[2] == 'X');
}

uint32_t WaitForSingleObject(void *handle, uint32_t ms)
{
    int pid = (int)(intptr_t)handle;
    uint32_t waited = 0;
    while (!process_ended(pid)) {
        if (ms != 0xFFFFFFFF && waited >= ms) return 0x102; /* WAIT_TIMEOUT */
        usleep(100000);
        waited += 100;
    }
    return 0; /* WAIT_OBJECT_0 */
}

int CloseHandle(void *handle) { return 1; }

uint32_t GetCurrentThreadId(void) { return (uint32_t)syscall(SYS_gettid); }

/* ---- user32 ---- */

int AllowSetForegroundWindow(int pid) { return 1; }

typedef struct { void *hwnd; uint32_t message; uintptr_t wParam; intptr_t lParam; uint32_t time; int32_t x, y; } MSG;
typedef struct Posted { uint32_t tid; MSG msg; struct Posted *next; } Posted;

static pthread_mutex_t queue_lock = PTHREAD_MUTEX_INITIALIZER;
static Posted *queue_head, *queue_tail;

int PostThreadMessageW(uint32_t tid, uint32_t message, uintptr_t wParam, intptr_t lParam)
{
    Posted *p;
    if (tid == 0) return 0;
    p = calloc(1, sizeof *p);
    p->tid = tid;
    p->msg.message = message;
    p->msg.wParam = wParam;
    p->msg.lParam = lParam;
    p->msg.time = (uint32_t)(clock() / (CLOCKS_PER_SEC / 1000));
    pthread_mutex_lock(&queue_lock);
    if (queue_tail) queue_tail->next = p; else queue_head = p;
    queue_tail = p;
    pthread_mutex_unlock(&queue_lock);
    return 1;
}

/* Blocks until a message is posted to the calling thread; returns 0 for WM_QUIT, else 1.
 * It waits in sleeps that a signal ends, and a signal returns a WM_NULL message (as Windows may):
 * Mono's Environment.Exit signals every thread and waits until those in native code come back. */
int GetMessageW(MSG *msg, void *hwnd, uint32_t min, uint32_t max)
{
    uint32_t tid = GetCurrentThreadId();
    Posted *p, *prev;
    pthread_mutex_lock(&queue_lock);
    for (;;) {
        for (prev = NULL, p = queue_head; p && p->tid != tid; prev = p, p = p->next) ;
        if (p) break;
        pthread_mutex_unlock(&queue_lock);
        if (usleep(20000) < 0 && errno == EINTR) {
            memset(msg, 0, sizeof *msg);
            return 1;
        }
        pthread_mutex_lock(&queue_lock);
    }
    if (prev) prev->next = p->next; else queue_head = p->next;
    if (queue_tail == p) queue_tail = prev;
    pthread_mutex_unlock(&queue_lock);
    *msg = p->msg;
    free(p);
    return msg->message == 0x0012 ? 0 : 1; /* WM_QUIT */
}

int TranslateMessage(const MSG *msg) { return 0; }

intptr_t DispatchMessageW(const MSG *msg) { return 0; } /* no windows to dispatch to */

/* ---- ole32 ---- */

typedef struct { uint8_t b[16]; } GUID;
typedef struct IUnknown { void **vtbl; } IUnknown;
typedef uint32_t (*RefFn)(IUnknown *);
typedef HRESULT (*CreateInstanceFn)(IUnknown *, IUnknown *, const GUID *, void **);

typedef struct ClassObject { GUID clsid; IUnknown *factory; uint32_t cookie; int active; struct ClassObject *next; } ClassObject;

static pthread_mutex_t class_lock = PTHREAD_MUTEX_INITIALIZER;
static ClassObject *classes;
static uint32_t next_cookie = 1;

HRESULT CoRegisterClassObject(const GUID *clsid, IUnknown *factory, uint32_t clsctx, uint32_t flags, uint32_t *cookie)
{
    ClassObject *c = calloc(1, sizeof *c);
    c->clsid = *clsid;
    c->factory = factory;
    c->active = !(flags & 4); /* REGCLS_SUSPENDED waits for CoResumeClassObjects */
    ((RefFn)factory->vtbl[1])(factory);
    pthread_mutex_lock(&class_lock);
    c->cookie = *cookie = next_cookie++;
    c->next = classes;
    classes = c;
    pthread_mutex_unlock(&class_lock);
    return 0;
}

HRESULT CoResumeClassObjects(void)
{
    ClassObject *c;
    pthread_mutex_lock(&class_lock);
    for (c = classes; c; c = c->next) c->active = 1;
    pthread_mutex_unlock(&class_lock);
    return 0;
}

HRESULT CoRevokeClassObject(uint32_t cookie)
{
    ClassObject **pc, *c;
    pthread_mutex_lock(&class_lock);
    for (pc = &classes; *pc && (*pc)->cookie != cookie; pc = &(*pc)->next) ;
    c = *pc;
    if (c) *pc = c->next;
    pthread_mutex_unlock(&class_lock);
    if (!c) return (HRESULT)0x800401FB; /* CO_E_OBJNOTREG */
    ((RefFn)c->factory->vtbl[2])(c->factory); /* Release */
    free(c);
    return 0;
}

HRESULT CoCreateInstance(const GUID *clsid, IUnknown *outer, uint32_t clsctx, const GUID *riid, void **ppv)
{
    ClassObject *c;
    IUnknown *factory = NULL;
    pthread_mutex_lock(&class_lock);
    for (c = classes; c; c = c->next)
        if (c->active && memcmp(&c->clsid, clsid, sizeof *clsid) == 0) { factory = c->factory; break; }
    if (factory) ((RefFn)factory->vtbl[1])(factory);
    pthread_mutex_unlock(&class_lock);
    *ppv = NULL;
    if (!factory) return (HRESULT)0x80040154; /* REGDB_E_CLASSNOTREG */
    HRESULT hr = ((CreateInstanceFn)factory->vtbl[3])(factory, outer, riid, ppv);
    ((RefFn)factory->vtbl[2])(factory); /* Release */
    return hr;
}
