/* Stand-in for the vendor's registry library Xat11reg.dll (built as libXat11reg.so, which Mono loads
 * for [DllImport("Xat11reg.dll")]): the two entry points 001_CAN/src/VCI2/XAT.cs declares. Its
 * "registry" holds one hardware entry, the virtual board served by libVci11un6.so. Struct layout
 * follows XAT_BoardCFG in VCITypes.cs. */
#include <stdint.h>
#include <string.h>

#define VIRTUAL_BOARD_KEY 1
#define VIRTUAL_BOARD_TYPE 0x0056
#define VIRTUAL_BOARD_NO 0

#pragma pack(push, 1)
typedef struct {
    uint16_t board_no;
    uint32_t board_type;
    char sz_brd_name[256];
} XAT_BoardCFG;
#pragma pack(pop)

typedef int16_t (*XATREG_ENUM_CALLBACK)(uint32_t i_index, uint32_t hw_key, int8_t *name,
                                        uint16_t *value, uint16_t *valuehex, void *vp_context);

static const char *boardName = "Virtual VCI2 CAN Board";

/* Calls the callback for every value of every hardware entry; the one entry has one value. */
uint32_t XAT_EnumHwEntry(XATREG_ENUM_CALLBACK cb, void *ctx)
{
    uint16_t value[] = { '0', 0 };
    uint16_t valuehex[] = { '0', 'x', '0', 0 };
    if (cb) cb(0, VIRTUAL_BOARD_KEY, (int8_t *)"BoardNo", value, valuehex, ctx);
    return 0;
}

/* 0 and the entry's configuration for a known key, else an error code. */
uint32_t XAT_GetConfig(uint32_t key, XAT_BoardCFG *cfg)
{
    if (key != VIRTUAL_BOARD_KEY || !cfg) return 1;
    memset(cfg, 0, sizeof(XAT_BoardCFG));
    cfg->board_no = VIRTUAL_BOARD_NO;
    cfg->board_type = VIRTUAL_BOARD_TYPE;
    strncpy(cfg->sz_brd_name, boardName, sizeof(cfg->sz_brd_name) - 1);
    return 0;
}
