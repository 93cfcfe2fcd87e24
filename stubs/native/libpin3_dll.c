/* Stand-in for the maker's libpin3_dll.dll, the DLNA media renderer that the PC offers to the network
   (023 CalleVex.Widget.DLNA: DRAPI). Mono looks for it as libpin3_dll.so. Nothing here can announce a
   renderer to the network: set-up, log, protocol, callback registration, stop and release succeed; a
   renderer asked to start answers that it can't (DRERR_ERROR), so it has no device UDN; state updates
   are taken and go nowhere; no media title; version strings are empty (malloc'ed, as Mono frees them). */
#include <stdint.h>
#include <stdlib.h>

enum { DRERR_NO_ERROR = 0, DRERR_ERROR = 1000 };

static char *empty_string(void) { char *s = malloc(1); if (s) s[0] = '\0'; return s; }

int dmr_init(void *rs, const char *proto_info, const uint16_t *model_name) { (void)rs; (void)proto_info; (void)model_name; return DRERR_NO_ERROR; }
int dmr_init_log(const char *log_file_name) { (void)log_file_name; return DRERR_NO_ERROR; }
int dmr_terminate(void) { return DRERR_NO_ERROR; }
int dmr_set_protocol(const char *proto_info) { (void)proto_info; return DRERR_NO_ERROR; }
int dmr_start(void) { return DRERR_ERROR; }
int dmr_stop(void) { return DRERR_NO_ERROR; }
int dmr_register_callback(int type, int (*func)(void *)) { (void)type; (void)func; return DRERR_NO_ERROR; }

int dmr_update_rcs_value(void *rp) { (void)rp; return 0; }
int dmr_update_avts_tstate(unsigned int inst_id, int ts) { (void)inst_id; (void)ts; return DRERR_NO_ERROR; }
int dmr_update_avts_rstatus(unsigned int inst_id, int rs) { (void)inst_id; (void)rs; return 0; }
void dmr_update_avts_mediainfo(unsigned int inst_id, int position, int duration, const char *uri, const char *meta, unsigned int track)
{
    (void)inst_id; (void)position; (void)duration; (void)uri; (void)meta; (void)track;
}
void dmr_update_avts_position(unsigned int inst_id, int position) { (void)inst_id; (void)position; }
void dmr_change_friendlyname(const uint16_t *friendly_name) { (void)friendly_name; }
void dmr_update_dvs_frame(int actual_width, int actual_height, int display_width, int display_height,
                          unsigned int bits_per_pixel, const unsigned char *frame)
{
    (void)actual_width; (void)actual_height; (void)display_width; (void)display_height; (void)bits_per_pixel; (void)frame;
}
int dmr_update_dvs_dvstate(unsigned int inst_id, int ds) { (void)inst_id; (void)ds; return 0; }
void dmr_update_dvs_pagenumber(unsigned int inst_id, int current, int total) { (void)inst_id; (void)current; (void)total; }
void dmr_update_dvs_downloadingprogress(unsigned int inst_id, int value) { (void)inst_id; (void)value; }

char *dmr_get_ver_str(void) { return empty_string(); }
char *dmr_get_build_date(void) { return empty_string(); }
char *dmr_get_meta_title(unsigned int inst_id) { (void)inst_id; return empty_string(); }

/* Not started, so there is no device UDN; the pointer is left as it came. */
int dmr_get_device_udn(uint16_t **udn) { (void)udn; return DRERR_ERROR; }
