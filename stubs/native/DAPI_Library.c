/* Stand-in for the maker's DAPI_Library.dll, the DLNA control point (023 CalleVex.Widget.DLNA: DAPI, used by
   DmcManager and the widget's view models). No DLNA device is on the network here: start-up, callback
   registration, user agent, release, rescan, logging and stop calls succeed and do nothing; the media
   server and renderer lists are empty; nothing is selected; a server or renderer named by its UDN is gone
   (browse, search, play, volume and the rest answer DERR_DMS_GONE / DERR_DMR_GONE / DERR_DEVICE_GONE with
   empty outputs); no HTTP answer, upload or download is made. Returned strings are empty (malloc'ed, as Mono
   frees them). */
#include <stdlib.h>

enum {
    DERR_NO_ERROR = 0, DERR_DEVICE_GONE = 3, DERR_NO_RESPONSE = 6, DERR_DMR_GONE = 9, DERR_DMS_GONE = 10,
    DERR_DMS_NOT_SELECTED = 11, DERR_DMR_NOT_SELECTED = 12, DERR_DOWNLOAD_FAILED_NETWORK_ERROR = 10007
};

static void set_int(int *p) { if (p) *p = 0; }
static void set_empty(char *s) { if (s) s[0] = '\0'; }
static char *empty_string(void) { char *s = malloc(1); if (s) s[0] = '\0'; return s; }

int dapi_init(const char *prefer_interface) { (void)prefer_interface; return DERR_NO_ERROR; }
int dapi_register_callback(void (*cb)(int, void *)) { (void)cb; return 0; }
int dapi_terminate(void) { return DERR_NO_ERROR; }
int dapi_set_default_user_agent(const char *agent) { (void)agent; return DERR_NO_ERROR; }

int dapi_get_dms_list(int offset, int request_size, int *return_size, void *dms)
{
    (void)offset; (void)request_size; (void)dms;
    set_int(return_size);
    return DERR_NO_ERROR;
}

int dapi_get_dmr_list(int offset, int request_size, int *return_size, void *dmr, const char *check_mime_type)
{
    (void)offset; (void)request_size; (void)dmr; (void)check_mime_type;
    set_int(return_size);
    return DERR_NO_ERROR;
}

int dapi_select_dms(const char *udn) { (void)udn; return DERR_DMS_GONE; }
int dapi_get_selected_dms(char *udn) { set_empty(udn); return DERR_DMS_NOT_SELECTED; }
int dapi_select_dmr(const char *udn) { (void)udn; return DERR_DMR_GONE; }
int dapi_get_selected_dmr(char *udn) { set_empty(udn); return DERR_DMR_NOT_SELECTED; }

int dapi_browse_down(const char *object_id, int offset, int request_size, const char *sort, int *return_size, void *obj, int *total_size)
{
    (void)object_id; (void)offset; (void)request_size; (void)sort; (void)obj;
    set_int(return_size); set_int(total_size);
    return DERR_DMS_NOT_SELECTED;
}

int dapi_browse_next(int offset, int request_size, const char *sort, int *return_size, void *obj, int *total_size)
{
    return dapi_browse_down(NULL, offset, request_size, sort, return_size, obj, total_size);
}

int dapi_browse_up(int offset, int request_size, const char *sort, int *return_size, void *obj, int *total_size)
{
    return dapi_browse_down(NULL, offset, request_size, sort, return_size, obj, total_size);
}

int dapi_browse(const char *dms_udn, const char *object_id, int offset, int request_size, const char *sort,
                int *return_size, void *obj, int *total_size, int history_sync)
{
    (void)dms_udn; (void)object_id; (void)offset; (void)request_size; (void)sort; (void)obj; (void)history_sync;
    set_int(return_size); set_int(total_size);
    return DERR_DMS_GONE;
}

int dapi_preview(const char *dms_udn, const char *object_id, char *title, char *parent_id, int *child_count)
{
    (void)dms_udn; (void)object_id;
    set_empty(title); set_empty(parent_id); set_int(child_count);
    return DERR_DMS_GONE;
}

int dapi_search(const char *word, const char *search_criteria, const char *sort, const char *dms_udn, const char *object_id,
                int offset, int request_size, int *return_size, void *obj, void *sobj, int *total_size)
{
    (void)word; (void)search_criteria; (void)sort; (void)dms_udn; (void)object_id; (void)offset; (void)request_size;
    (void)obj; (void)sobj;
    set_int(return_size); set_int(total_size);
    return DERR_DMS_GONE;
}

int dapi_get_parent_on_history(char *object_id) { set_empty(object_id); return DERR_DMS_NOT_SELECTED; }
int dapi_subscribe_dms(const char *udn, int enable) { (void)udn; (void)enable; return DERR_DMS_GONE; }
int dapi_subscribe_dmr(const char *udn, int enable) { (void)udn; (void)enable; return DERR_DMR_GONE; }
int dapi_switch_renderer(const char *dmr_udn, const char *dms_udn, const char *object_id) { (void)dmr_udn; (void)dms_udn; (void)object_id; return DERR_DMR_GONE; }
int dapi_release_dmr(void) { return DERR_NO_ERROR; }
int dapi_release_dms(void) { return DERR_NO_ERROR; }

/* Renderer control: no renderer is there. */
int dapi_play(const char *dms_udn, const char *dmr_udn, const char *object_id) { (void)dms_udn; (void)dmr_udn; (void)object_id; return DERR_DMR_GONE; }
int dapi_set_avtransport_uri(const char *dms_udn, const char *dmr_udn, const char *object_id) { (void)dms_udn; (void)dmr_udn; (void)object_id; return DERR_DMR_GONE; }
int dapi_just_play(const char *dmr_udn) { (void)dmr_udn; return DERR_DMR_GONE; }
int dapi_addin_play(const char *dmr_udn, const char *uri, const char *metadata) { (void)dmr_udn; (void)uri; (void)metadata; return DERR_DMR_GONE; }
int dapi_pause(const char *dmr_udn) { (void)dmr_udn; return DERR_DMR_GONE; }
int dapi_resume(const char *dmr_udn) { (void)dmr_udn; return DERR_DMR_GONE; }
int dapi_stop(const char *dmr_udn) { (void)dmr_udn; return DERR_DMR_GONE; }
int dapi_seek(const char *dmr_udn, int position_ms) { (void)dmr_udn; (void)position_ms; return DERR_DMR_GONE; }
int dapi_seek_abscount(const char *dmr_udn, int count) { (void)dmr_udn; (void)count; return DERR_DMR_GONE; }

int dapi_get_play_positionInfo(const char *dmr_udn, int *total_sec, int *current_sec, int sync_force)
{
    (void)dmr_udn; (void)sync_force;
    set_int(total_sec); set_int(current_sec);
    return DERR_DMR_GONE;
}

int dapi_get_play_state(const char *dmr_udn, int *play_state, int sync_force)
{
    (void)dmr_udn; (void)sync_force;
    set_int(play_state);
    return DERR_DMR_GONE;
}

int dapi_get_current_transport_actions(const char *dmr_udn, char *actions) { (void)dmr_udn; set_empty(actions); return DERR_DMR_GONE; }
int dapi_set_volume(const char *dmr_udn, int channel, int volume, int step) { (void)dmr_udn; (void)channel; (void)volume; (void)step; return DERR_DMR_GONE; }

int dapi_get_volume(const char *dmr_udn, int channel, int *current_volume, int *max_volume)
{
    (void)dmr_udn; (void)channel;
    set_int(current_volume); set_int(max_volume);
    return DERR_DMR_GONE;
}

int dapi_get_current_play_mode(const char *dmr_udn, char *play_mode) { (void)dmr_udn; set_empty(play_mode); return DERR_DMR_GONE; }
int dapi_set_play_mode(const char *dmr_udn, const char *play_mode) { (void)dmr_udn; (void)play_mode; return DERR_DMR_GONE; }
int dapi_set_mute(const char *dmr_udn, int mute) { (void)dmr_udn; (void)mute; return DERR_DMR_GONE; }
int dapi_get_mute(const char *dmr_udn, int channel, int *mute) { (void)dmr_udn; (void)channel; set_int(mute); return DERR_DMR_GONE; }

int dapi_get_device_detail(const char *udn, const char *tag, int buf_size, char *description)
{
    (void)udn; (void)tag;
    if (buf_size > 0)
        set_empty(description);
    return DERR_DEVICE_GONE;
}

int dapi_get_deviceicon_list(const char *udn, int num, char **mime_type, char **width, char **height, char **depth, char **icon_url)
{
    (void)udn; (void)num; (void)mime_type; (void)width; (void)height; (void)depth; (void)icon_url;
    return DERR_DEVICE_GONE;
}

/* The ref strings are left as they came. */
int dapi_get_media_info(const char *udn, unsigned int *tracks, char **duration, char **current_uri, char **current_meta,
                        char **next_uri, char **next_meta, char **play_medium, char **record_medium, char **write_status)
{
    (void)udn; (void)duration; (void)current_uri; (void)current_meta; (void)next_uri; (void)next_meta;
    (void)play_medium; (void)record_medium; (void)write_status;
    if (tracks)
        *tracks = 0;
    return DERR_DMR_GONE;
}

int dapi_playable(const char *dmr_udn, const char *mime_type) { (void)dmr_udn; (void)mime_type; return DERR_DMR_GONE; }
int dapi_check_device(const char *udn, int device_type, int check_type) { (void)udn; (void)device_type; (void)check_type; return DERR_DEVICE_GONE; }
int dapi_http_get(const char *url, char **resource, int *size) { (void)url; (void)resource; set_int(size); return DERR_NO_RESPONSE; }

int dapi_upload(const char *parent_object_id, const unsigned char *filename, const unsigned char *filepath, const unsigned char *dest_dms_udn)
{
    (void)parent_object_id; (void)filename; (void)filepath; (void)dest_dms_udn;
    return DERR_DMS_GONE;
}

int dapi_download(const unsigned char *url, const unsigned char *filename, const unsigned char *downloadpath, int option, int *download_id)
{
    (void)url; (void)filename; (void)downloadpath; (void)option;
    set_int(download_id);
    return DERR_DOWNLOAD_FAILED_NETWORK_ERROR;
}

void dapi_get_download_progress(int download_id, long long *file_size, long long *current_size)
{
    (void)download_id;
    if (file_size) *file_size = 0;
    if (current_size) *current_size = 0;
}

int dapi_stop_up_down_loading(void) { return DERR_NO_ERROR; }
void dapi_network_rescan(void) { }
char *dapi_get_prefer_interface(void) { return empty_string(); }

void dapi_log_set_level(int level) { (void)level; }
void dapi_log_set_source(int source) { (void)source; }
void dapi_log_message(const char *user, int level, char **format) { (void)user; (void)level; (void)format; }
void dapi_log_init_file(const char *name) { (void)name; }
void dapi_log_set_user(const char *user) { (void)user; }
char *dapi_get_version_info(void) { return empty_string(); }
char *dapi_get_revision_info(void) { return empty_string(); }
