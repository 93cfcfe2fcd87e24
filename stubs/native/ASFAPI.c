/* Stand-in for the maker's ASFAPI, the AllShare client library (004 com.elrotor.pc.allshare:
   ServiceConnector, DeviceFinderImpl, media/AVPlayerImpl, media/PlaylistPlayerImpl; used by 039 and 002).
   No AllShare device is on the network here: connecting to and leaving the service succeed (the answer
   comes back through the caller's callback at once), the device lists are empty, a device asked for by
   its ID is not there, and a player asked to play, stop, seek or change volume answers INVALID_DEVICE. */
#include <stddef.h>

enum { SUCCESS = 0, INVALID_DEVICE = 5 };

typedef void (*response_cb)(int err);

int asf_connect(response_cb cb)
{
    if (cb)
        cb(SUCCESS);
    return SUCCESS;
}

int asf_disconnect(response_cb cb)
{
    if (cb)
        cb(SUCCESS);
    return SUCCESS;
}

int asf_get_device_list_with_type(int device_type, void **device_list, int *device_count)
{
    (void)device_type;
    if (device_list)
        *device_list = NULL;
    if (device_count)
        *device_count = 0;
    return SUCCESS;
}

int asf_get_device_list_with_domain_and_type(int domain, int device_type, void **device_list, int *device_count)
{
    (void)domain;
    return asf_get_device_list_with_type(device_type, device_list, device_count);
}

int asf_get_device_info(int device_type, const char *device_udn, void **device_info)
{
    (void)device_type; (void)device_udn; (void)device_info;
    return INVALID_DEVICE;
}

int asf_set_device_add_callback(int type, void *cb) { (void)type; (void)cb; return SUCCESS; }
int asf_set_device_remove_callback(int type, void *cb) { (void)type; (void)cb; return SUCCESS; }
int asf_free_device_info(void *device_info, int device_count) { (void)device_info; (void)device_count; return SUCCESS; }
int asf_refresh(void) { return SUCCESS; }

/* AV player: no device answers. */
int asf_avplayer_get_volume(const char *device_id, const char *channel) { (void)device_id; (void)channel; return INVALID_DEVICE; }
int asf_avplayer_set_volume(const char *device_id, const char *channel, int volume) { (void)device_id; (void)channel; (void)volume; return INVALID_DEVICE; }
int asf_avplayer_get_mute(const char *device_id) { (void)device_id; return INVALID_DEVICE; }
int asf_avplayer_set_mute(const char *device_id, int mute) { (void)device_id; (void)mute; return INVALID_DEVICE; }
int asf_avplayer_play(const char *device_id, void *ai, int starting_time) { (void)device_id; (void)ai; (void)starting_time; return INVALID_DEVICE; }
int asf_avplayer_play_local_content(const char *device_id, const char *filepath, int starting_time) { (void)device_id; (void)filepath; (void)starting_time; return INVALID_DEVICE; }
int asf_avplayer_play_web_content(const char *device_id, const char *url, void *meta, int starting_time) { (void)device_id; (void)url; (void)meta; (void)starting_time; return INVALID_DEVICE; }
int asf_avplayer_stop(const char *device_id) { (void)device_id; return INVALID_DEVICE; }
int asf_avplayer_seek(const char *device_id, int target_time) { (void)device_id; (void)target_time; return INVALID_DEVICE; }
int asf_avplayer_pause(const char *device_id) { (void)device_id; return INVALID_DEVICE; }
int asf_avplayer_resume(const char *device_id) { (void)device_id; return INVALID_DEVICE; }
int asf_avplayer_get_play_position(const char *device_id) { (void)device_id; return INVALID_DEVICE; }
int asf_avplayer_get_player_state(const char *device_id) { (void)device_id; return INVALID_DEVICE; }
int asf_avplayer_free_control_response(void *control_rsp, int action) { (void)control_rsp; (void)action; return SUCCESS; }
void asf_avplayer_set_event_callback(const char *device_id, void *cb) { (void)device_id; (void)cb; }
void asf_avplayer_set_respnose_callback(void *cb) { (void)cb; }

/* Playlist player: the calls report nothing back, and no device answers them. */
void asf_playlist_player_play_with_track_number(const char *device_id, void *play_list, int track_number) { (void)device_id; (void)play_list; (void)track_number; }
void asf_playlist_player_stop(const char *device_id) { (void)device_id; }
void asf_playlist_player_seek(const char *device_id, int target_track) { (void)device_id; (void)target_track; }
void asf_playlist_player_pause(const char *device_id) { (void)device_id; }
void asf_playlist_player_resume(const char *device_id) { (void)device_id; }
void asf_playlist_player_previous(const char *device_id) { (void)device_id; }
void asf_playlist_player_next(const char *device_id) { (void)device_id; }
void asf_get_playlist_player_position(const char *device_id) { (void)device_id; }
