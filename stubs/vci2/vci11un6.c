/* Stand-in for the vendor's VCI2 driver library Vci11un6.dll (built as libVci11un6.so, which Mono
 * loads for [DllImport("Vci11un6.dll")]): exactly the entry points 001_CAN/src/VCI2/VCIDriver.cs
 * declares. One virtual board (the one libXat11reg.so lists) with two CAN channels wired to each
 * other: a frame transmitted on one channel lands in the RX queues assigned to the other channel,
 * and each such queue's interrupt callback is called. Struct layouts follow VCITypes.cs. */
#include <stdint.h>
#include <string.h>
#include <pthread.h>
#include <time.h>

#define VIRTUAL_BOARD_TYPE 0x0056
#define VIRTUAL_BOARD_NO 0
#define CHANNELS 2
#define MAX_HANDLES 16
#define MAX_QUEUES 64
#define VCI_OK 1
#define VCI_ERR 0
#define VCI_HWSW_ERR (-1)

#pragma pack(push, 1)
typedef struct {
    uint32_t time_stamp;
    uint32_t id;
    uint8_t multiData; /* bits 0-3 length, bit 4 RTR */
    uint8_t a_data[8];
    uint8_t sts;
} VCI_CAN_OBJ;

typedef struct {
    uint8_t can_num;
} VCI_BOARD_INFO;

typedef struct {
    uint8_t sts;
} VCI_BRD_STS;
#pragma pack(pop)

typedef void (*CallbackMessage)(int8_t *msg);
typedef void (*CallbackInterrupt)(uint16_t que_hdl, uint16_t count, VCI_CAN_OBJ *p_obj);
typedef void (*CallbackException)(uint32_t func_num, int32_t err_code, uint16_t ext_err, int8_t *s);

typedef struct {
    int used;
    CallbackInterrupt interrupt;
} Handle;

typedef struct {
    int used;
    int handle;
    int can;
    int rx;           /* 1 = RX queue, 0 = TX queue */
    int assigned;     /* RX queue receives once VCI_AssignRxQueObj accepted an id/mask */
    uint32_t id, mask;
    uint16_t ts_res;  /* timestamp unit in microseconds */
    uint16_t size, head, count;
    VCI_CAN_OBJ objs[1000];
} Queue;

typedef struct {
    int initialised, running;
    uint8_t bt0, bt1;
} Channel;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Handle handles[MAX_HANDLES];
static Queue queues[MAX_QUEUES];
static Channel channels[CHANNELS];

static int validHandle(uint16_t h)
{
    return h < MAX_HANDLES && handles[h].used;
}

static uint64_t microseconds(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (uint64_t)ts.tv_sec * 1000000u + ts.tv_nsec / 1000;
}

static void releaseQueues(uint16_t h)
{
    for (int q = 1; q < MAX_QUEUES; q++)
        if (queues[q].used && queues[q].handle == h) queues[q].used = 0;
}

int32_t VCI2_PrepareBoard(uint32_t board_type, uint16_t board_index, int8_t *addinfo, uint8_t addLen,
                          CallbackMessage m, CallbackInterrupt i, CallbackException e)
{
    if (board_type != VIRTUAL_BOARD_TYPE || board_index != VIRTUAL_BOARD_NO) return VCI_HWSW_ERR;
    pthread_mutex_lock(&lock);
    for (int h = 0; h < MAX_HANDLES; h++) {
        if (!handles[h].used) {
            handles[h].used = 1;
            handles[h].interrupt = i;
            pthread_mutex_unlock(&lock);
            return h;
        }
    }
    pthread_mutex_unlock(&lock);
    return VCI_HWSW_ERR;
}

int32_t VCI_CancelBoard(uint16_t h)
{
    pthread_mutex_lock(&lock);
    int ok = validHandle(h);
    if (ok) {
        releaseQueues(h);
        handles[h].used = 0;
    }
    pthread_mutex_unlock(&lock);
    return ok ? VCI_OK : VCI_ERR;
}

int32_t VCI_ReadBoardInfo(uint16_t h, VCI_BOARD_INFO *info)
{
    if (!validHandle(h)) return VCI_ERR;
    info->can_num = CHANNELS;
    return VCI_OK;
}

int32_t VCI_ReadBoardStatus(uint16_t h, VCI_BRD_STS *sts)
{
    if (!validHandle(h)) return VCI_ERR;
    sts->sts = 0;
    return VCI_OK;
}

/* Stops the channels this handle's queues use and releases those queues. */
int32_t VCI_ResetBoard(uint16_t h)
{
    pthread_mutex_lock(&lock);
    int ok = validHandle(h);
    if (ok) {
        for (int q = 1; q < MAX_QUEUES; q++)
            if (queues[q].used && queues[q].handle == h) channels[queues[q].can].running = 0;
        releaseQueues(h);
    }
    pthread_mutex_unlock(&lock);
    return ok ? VCI_OK : VCI_ERR;
}

int32_t VCI_InitCan(uint16_t h, uint8_t can, uint8_t bt0, uint8_t bt1, uint8_t mode)
{
    if (!validHandle(h) || can >= CHANNELS) return VCI_ERR;
    pthread_mutex_lock(&lock);
    channels[can].initialised = 1;
    channels[can].running = 0;
    channels[can].bt0 = bt0;
    channels[can].bt1 = bt1;
    pthread_mutex_unlock(&lock);
    return VCI_OK;
}

int32_t VCI_ResetCan(uint16_t h, uint8_t can)
{
    if (!validHandle(h) || can >= CHANNELS) return VCI_ERR;
    pthread_mutex_lock(&lock);
    channels[can].running = 0;
    pthread_mutex_unlock(&lock);
    return VCI_OK;
}

int32_t VCI_StartCan(uint16_t h, uint8_t can)
{
    if (!validHandle(h) || can >= CHANNELS || !channels[can].initialised) return VCI_ERR;
    pthread_mutex_lock(&lock);
    channels[can].running = 1;
    pthread_mutex_unlock(&lock);
    return VCI_OK;
}

int32_t VCI_ConfigQueue(uint16_t h, uint8_t can, uint8_t que_type, uint16_t size, uint16_t int_limit,
                        uint16_t int_time, uint16_t ts_res, uint16_t *p_que_hdl)
{
    if (!validHandle(h) || can >= CHANNELS || size == 0 || size > 1000) return VCI_ERR;
    pthread_mutex_lock(&lock);
    for (int q = 1; q < MAX_QUEUES; q++) {
        if (!queues[q].used) {
            memset(&queues[q], 0, sizeof(Queue));
            queues[q].used = 1;
            queues[q].handle = h;
            queues[q].can = can;
            queues[q].rx = que_type == 1;
            queues[q].size = size;
            queues[q].ts_res = ts_res ? ts_res : 1;
            *p_que_hdl = (uint16_t)q;
            pthread_mutex_unlock(&lock);
            return VCI_OK;
        }
    }
    pthread_mutex_unlock(&lock);
    return VCI_ERR;
}

int32_t VCI_AssignRxQueObj(uint16_t h, uint16_t que, uint8_t mode, uint32_t id, uint32_t mask)
{
    if (!validHandle(h) || que >= MAX_QUEUES || !queues[que].used || !queues[que].rx || queues[que].handle != h) return VCI_ERR;
    pthread_mutex_lock(&lock);
    queues[que].assigned = mode == 1;
    queues[que].id = id;
    queues[que].mask = mask;
    pthread_mutex_unlock(&lock);
    return VCI_OK;
}

int32_t VCI_ReadQueObj(uint16_t h, uint16_t que, uint16_t count, VCI_CAN_OBJ *p_obj)
{
    if (!validHandle(h) || que >= MAX_QUEUES || !queues[que].used || queues[que].handle != h) return VCI_ERR;
    pthread_mutex_lock(&lock);
    Queue *q = &queues[que];
    int n = 0;
    while (n < count && q->count > 0) {
        p_obj[n++] = q->objs[q->head];
        q->head = (q->head + 1) % q->size;
        q->count--;
    }
    pthread_mutex_unlock(&lock);
    return n;
}

/* Puts the frame on the wire: every assigned RX queue of the other, running channel whose filter
 * accepts the id gets a copy, and its handle's interrupt callback is called (outside the lock). */
static int32_t transmit(uint16_t h, uint16_t que, uint32_t id, uint8_t len, uint8_t *data, int rtr)
{
    if (!validHandle(h) || que >= MAX_QUEUES || !queues[que].used || queues[que].rx || queues[que].handle != h || len > 8) return VCI_ERR;
    CallbackInterrupt calls[MAX_QUEUES];
    uint16_t callQue[MAX_QUEUES];
    VCI_CAN_OBJ *callObj[MAX_QUEUES];
    int calling = 0;
    pthread_mutex_lock(&lock);
    int from = queues[que].can;
    if (!channels[from].running || id > 0x7FF) {
        pthread_mutex_unlock(&lock);
        return VCI_ERR;
    }
    int to = from ^ 1;
    if (channels[to].running && channels[to].bt0 == channels[from].bt0 && channels[to].bt1 == channels[from].bt1) {
        uint64_t now = microseconds();
        for (int q = 1; q < MAX_QUEUES; q++) {
            Queue *rq = &queues[q];
            if (!rq->used || !rq->rx || !rq->assigned || rq->can != to || (id & rq->mask) != (rq->id & rq->mask)) continue;
            if (rq->count >= rq->size) continue;
            VCI_CAN_OBJ *o = &rq->objs[(rq->head + rq->count) % rq->size];
            memset(o, 0, sizeof(VCI_CAN_OBJ));
            o->time_stamp = (uint32_t)(now / rq->ts_res);
            o->id = id;
            o->multiData = (uint8_t)((len & 0x0F) | (rtr ? 0x10 : 0));
            if (!rtr && data) memcpy(o->a_data, data, len);
            rq->count++;
            if (handles[rq->handle].interrupt) {
                calls[calling] = handles[rq->handle].interrupt;
                callQue[calling] = (uint16_t)q;
                callObj[calling++] = o;
            }
        }
    }
    pthread_mutex_unlock(&lock);
    for (int i = 0; i < calling; i++) calls[i](callQue[i], 1, callObj[i]);
    return VCI_OK;
}

int32_t VCI_TransmitObj(uint16_t h, uint16_t que, uint32_t id, uint8_t len, uint8_t *data)
{
    return transmit(h, que, id, len, data, 0);
}

int32_t VCI_RequestObj(uint16_t h, uint16_t que, uint32_t id, uint8_t len)
{
    return transmit(h, que, id, len, 0, 1);
}
