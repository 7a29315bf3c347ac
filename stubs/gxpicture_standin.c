/* Stand-in for the COM imaging component (its device list and its picture control) and for the
 * COM library's CoCreateInstance, so that the interop library runs under Mono on Linux, which has
 * no COM. Built with gcc -shared -fPIC to stubs/libole32.dll.so, the name under which Mono finds
 * ole32.dll. The devices come from the text file named by GXPICTURE_DEVICES, one a line:
 * name;modality;friendly name. The control's events are raised by the Raise exports below, which
 * stubs/GxPictureStandIn.cs declares. */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HRESULT;
typedef uint16_t *BSTR;
typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } GUID;

#define S_OK ((HRESULT)0)
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_POINTER ((HRESULT)0x80004003)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)
#define CONNECT_E_NOCONNECTION ((HRESULT)0x80040200)
#define CONNECT_E_CANNOTCONNECT ((HRESULT)0x80040202)

static const GUID IID_IUnknown = {0x00000000, 0x0000, 0x0000, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IDispatch = {0x00020400, 0x0000, 0x0000, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IConnectionPointContainer = {0xB196B284, 0xBAB4, 0x101A, {0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07}};
static const GUID IID_IConnectionPoint = {0xB196B286, 0xBAB4, 0x101A, {0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07}};
static const GUID CLSID_DeviceList = {0x260266B0, 0x8A45, 0x4151, {0xAC, 0xDD, 0xF5, 0xDF, 0x9F, 0xF0, 0x57, 0x3E}};
static const GUID IID_IGxDeviceList = {0xC9A5DFF4, 0x09BE, 0x49C0, {0x97, 0xE1, 0x39, 0xA8, 0xF3, 0x39, 0xAA, 0xF9}};
static const GUID IID_IGxPictureEvents = {0xCE4E7CB2, 0x88D7, 0x4588, {0xAD, 0x60, 0xD8, 0xEA, 0x82, 0x7E, 0x99, 0xE4}};

/* Every object starts with its vtable and answers IUnknown, its one interface, and IDispatch
 * where it is dual. */
typedef struct Object Object;
struct Object {
    void **vtable;
    long references;
    const GUID *iid;
    int dispatch;
    void (*destroy)(Object *self);
};

static uint32_t AddRef(Object *self)
{
    return (uint32_t)++self->references;
}

static uint32_t Release(Object *self)
{
    long left = --self->references;
    if (left == 0) {
        self->destroy(self);
    }
    return (uint32_t)left;
}

static HRESULT QueryInterface(Object *self, const GUID *iid, void **result)
{
    if (result == NULL) {
        return E_POINTER;
    }
    if (memcmp(iid, &IID_IUnknown, sizeof(GUID)) == 0 || memcmp(iid, self->iid, sizeof(GUID)) == 0
        || (self->dispatch && memcmp(iid, &IID_IDispatch, sizeof(GUID)) == 0)) {
        AddRef(self);
        *result = self;
        return S_OK;
    }
    *result = NULL;
    return E_NOINTERFACE;
}

/* Calls the method in vtable slot SLOT, of type TYPE, on any COM object, the sinks' among them. */
#define CALL(object, slot, type, ...) ((type)(object)->vtable[slot])((object), ##__VA_ARGS__)

static HRESULT NotImplemented(void)
{
    return E_NOTIMPL;
}

/* A BSTR as Mono reads it here: UTF-16 text after its length in bytes, in one malloc'ed block. */
static BSTR NewBstr(const char *text)
{
    uint32_t *block = malloc(4 + 2 * strlen(text) + 2);
    uint16_t *units = (uint16_t *)(block + 1);
    const unsigned char *p = (const unsigned char *)text;
    uint32_t count = 0;
    while (*p != 0) {
        uint32_t c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more ? 0x3F >> more : 0x7F;
        while (more-- > 0 && (*p & 0xC0) == 0x80) {
            c = (c << 6) | (*p++ & 0x3F);
        }
        if (c >= 0x10000) {
            units[count++] = (uint16_t)(0xD800 | ((c - 0x10000) >> 10));
            units[count++] = (uint16_t)(0xDC00 | ((c - 0x10000) & 0x3FF));
        } else {
            units[count++] = (uint16_t)c;
        }
    }
    units[count] = 0;
    block[0] = count * 2;
    return units;
}

static void FreeBstr(BSTR text)
{
    free((uint32_t *)text - 1);
}

/* The device list. */
typedef struct {
    Object base;
    int count;
    char *(*devices)[3];
} DeviceList;

static void DestroyDeviceList(Object *self)
{
    DeviceList *list = (DeviceList *)self;
    for (int i = 0; i < list->count; i++) {
        free(list->devices[i][0]);
    }
    free(list->devices);
    free(list);
}

static void ReadDevices(DeviceList *list)
{
    const char *path = getenv("GXPICTURE_DEVICES");
    FILE *file = path != NULL ? fopen(path, "r") : NULL;
    char *line = NULL;
    size_t size = 0;
    if (file == NULL) {
        return;
    }
    while (getline(&line, &size, file) != -1) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == 0) {
            continue;
        }
        list->devices = realloc(list->devices, (list->count + 1) * sizeof *list->devices);
        char **device = list->devices[list->count++];
        /* One copy of the line holds the three fields; empty ones stand for missing ones. */
        char *rest = strdup(line);
        device[0] = strsep(&rest, ";");
        device[1] = rest != NULL ? strsep(&rest, ";") : "";
        device[2] = rest != NULL ? rest : "";
    }
    free(line);
    fclose(file);
}

static HRESULT DeviceField(Object *self, int16_t index, int field, BSTR *result)
{
    DeviceList *list = (DeviceList *)self;
    if (result == NULL) {
        return E_POINTER;
    }
    if (index < 0 || index >= list->count) {
        return E_INVALIDARG;
    }
    *result = NewBstr(list->devices[index][field]);
    return S_OK;
}

static HRESULT DeviceName(Object *self, int16_t index, BSTR *result)
{
    return DeviceField(self, index, 0, result);
}

static HRESULT Modality(Object *self, int16_t index, BSTR *result)
{
    return DeviceField(self, index, 1, result);
}

static HRESULT FriendlyName(Object *self, int16_t index, BSTR *result)
{
    return DeviceField(self, index, 2, result);
}

static void *DeviceListVtable[] = {
    QueryInterface, AddRef, Release,
    NotImplemented, NotImplemented, NotImplemented, NotImplemented,
    DeviceName, Modality, FriendlyName,
};

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **result)
{
    (void)outer;
    (void)context;
    if (memcmp(clsid, &CLSID_DeviceList, sizeof(GUID)) != 0) {
        *result = NULL;
        return REGDB_E_CLASSNOTREG;
    }
    DeviceList *list = calloc(1, sizeof *list);
    list->base = (Object){DeviceListVtable, 1, &IID_IGxDeviceList, 1, DestroyDeviceList};
    ReadDevices(list);
    HRESULT hr = QueryInterface(&list->base, iid, result);
    Release(&list->base);
    return hr;
}

/* The picture control and its one connection point, which keeps the advised sinks in order. */
typedef struct Sink Sink;
struct Sink {
    Sink *next;
    uint32_t cookie;
    Object *events;
};

typedef struct {
    Object base;
    Sink *sinks;
    uint32_t lastCookie;
} ConnectionPoint;

typedef struct {
    Object base;
    ConnectionPoint *point;
} Control;

static void DestroyConnectionPoint(Object *self)
{
    ConnectionPoint *point = (ConnectionPoint *)self;
    while (point->sinks != NULL) {
        Sink *sink = point->sinks;
        point->sinks = sink->next;
        CALL(sink->events, 2, uint32_t (*)(Object *));
        free(sink);
    }
    free(point);
}

static HRESULT Advise(Object *self, Object *unknown, uint32_t *cookie)
{
    ConnectionPoint *point = (ConnectionPoint *)self;
    Object *events = NULL;
    if (unknown == NULL || cookie == NULL) {
        return E_POINTER;
    }
    if (CALL(unknown, 0, HRESULT (*)(Object *, const GUID *, Object **), &IID_IGxPictureEvents, &events) != S_OK
        || events == NULL) {
        return CONNECT_E_CANNOTCONNECT;
    }
    Sink **last = &point->sinks;
    while (*last != NULL) {
        last = &(*last)->next;
    }
    *last = calloc(1, sizeof(Sink));
    (*last)->cookie = ++point->lastCookie;
    (*last)->events = events;
    *cookie = (*last)->cookie;
    return S_OK;
}

static HRESULT Unadvise(Object *self, uint32_t cookie)
{
    ConnectionPoint *point = (ConnectionPoint *)self;
    for (Sink **link = &point->sinks; *link != NULL; link = &(*link)->next) {
        Sink *sink = *link;
        if (sink->cookie == cookie) {
            *link = sink->next;
            CALL(sink->events, 2, uint32_t (*)(Object *));
            free(sink);
            return S_OK;
        }
    }
    return CONNECT_E_NOCONNECTION;
}

static void *ConnectionPointVtable[] = {
    QueryInterface, AddRef, Release,
    NotImplemented, NotImplemented, Advise, Unadvise, NotImplemented,
};

static void DestroyControl(Object *self)
{
    Release(&((Control *)self)->point->base);
    free(self);
}

static HRESULT FindConnectionPoint(Object *self, const GUID *iid, Object **result)
{
    if (result == NULL) {
        return E_POINTER;
    }
    if (memcmp(iid, &IID_IGxPictureEvents, sizeof(GUID)) != 0) {
        *result = NULL;
        return CONNECT_E_NOCONNECTION;
    }
    *result = &((Control *)self)->point->base;
    AddRef(*result);
    return S_OK;
}

static void *ControlVtable[] = {
    QueryInterface, AddRef, Release, NotImplemented, FindConnectionPoint,
};

/* Makes a control, with one reference for the caller. */
Object *CreatePictureControl(void)
{
    Control *control = calloc(1, sizeof *control);
    control->base = (Object){ControlVtable, 1, &IID_IConnectionPointContainer, 0, DestroyControl};
    control->point = calloc(1, sizeof *control->point);
    control->point->base = (Object){ConnectionPointVtable, 1, &IID_IConnectionPoint, 0, DestroyConnectionPoint};
    return &control->base;
}

/* Calls an event method on every sink of CONTROL in the order they were advised: slots 0-6 are
 * IUnknown's and IDispatch's, the nine events follow. */
#define RAISE(control, slot, type, ...) \
    for (Sink *sink = ((Control *)(control))->point->sinks; sink != NULL; sink = sink->next) \
        CALL(sink->events, slot, type, ##__VA_ARGS__)

void RaiseImageReady(Object *control, int16_t index, int32_t width, int32_t height)
{
    RAISE(control, 7, HRESULT (*)(Object *, void *, int16_t, int32_t, int32_t), NULL, index, width, height);
}

void RaiseErrorDetected(Object *control, int32_t errorCode)
{
    RAISE(control, 8, HRESULT (*)(Object *, int32_t), errorCode);
}

void RaiseCarouselDetected(Object *control, int16_t carousel)
{
    RAISE(control, 9, HRESULT (*)(Object *, int16_t), carousel);
}

void RaiseStartNewImageSet(Object *control, int32_t imageCount)
{
    RAISE(control, 10, HRESULT (*)(Object *, int32_t), imageCount);
}

void RaiseEndNewImageSet(Object *control)
{
    RAISE(control, 11, HRESULT (*)(Object *));
}

void RaiseControlStateChange(Object *control, int16_t state)
{
    RAISE(control, 12, HRESULT (*)(Object *, int16_t), state);
}

void RaiseStartingScan(Object *control)
{
    RAISE(control, 13, HRESULT (*)(Object *));
}

void RaiseEndingScan(Object *control)
{
    RAISE(control, 14, HRESULT (*)(Object *));
}

void RaiseImageReadyFile(Object *control, const char *fileName, const char *fileFormat, int16_t index, int32_t size)
{
    BSTR name = NewBstr(fileName);
    BSTR format = NewBstr(fileFormat);
    RAISE(control, 15, HRESULT (*)(Object *, BSTR, BSTR, int16_t, int32_t), name, format, index, size);
    FreeBstr(name);
    FreeBstr(format);
}
