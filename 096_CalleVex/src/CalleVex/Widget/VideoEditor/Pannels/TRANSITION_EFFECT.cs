namespace CalleVex.Widget.VideoEditor.Pannels
{
    /// <summary>
    /// Transition effect에 대한 enum 구조체
    /// </summary>
    enum TRANSITION_EFFECT : int
    {
        //iris(원) 처리
        IRIS_TUNNEL = 1,
        /// <summary>
        /// Numbering starts at 1, so 0 is not a named effect; the values run without gaps up to 30
        /// in family groups.
        /// </summary>
        IRIS_REVEAL = 2,
        IRIS_TWOSTEP = 3,

        //Dissolve 처리
        DISSOLVE_DIFFUSION = 4, 
        DISSOLVE_COLORFADE = 5,

        //motion 돌리기
        MOTION_SPIN = 6, 
        MOTION_SPININZOOMOUT = 7,

        //slide 처리
        SLIDE_FOURSIDES = 8, 
    
        //stretch 처리
        STRETCH_EXPANDSHOWCOVER = 9,
    
        //넘기기 처리
        PAGEPEEL_ROLLING = 10,

        //wipe 처리
        WIPE_MULTICIRCLE = 11,
        /// <summary>
        /// The wipe family takes 11 to 21; a new value added inside a family would shift the
        /// numbers after it unless set explicitly.
        /// </summary>
        WIPE_ZOOMBOXES = 12,
        WIPE_CLOCKWIPE = 13,
        WIPE_DOUBLESWEEP = 14,
        WIPE_DIAGONAL = 15,
        WIPE_WHIRLER = 16,
        WIPE_TURNER = 17,
        WIPE_SWISH = 18,
        WIPE_PROPELLER = 19,
        WIPE_BLINDVERTICAL = 20,
        WIPE_BLINDHORIZONTAL = 21,

        //zoom 처리
        ZOOM_CROSSZOOM = 22,
        ZOOM_ZOOMTRAILS = 23,

        //IMGWARPING 처리
        IMGWARPING_DOORCLOSE = 24,
        IMGWARPING_DOOROPEN = 25,
        IMGWARPING_DOOROPEN2 = 26,
        IMGWARPING_ROTATE = 27,
        IMGWARPING_ROTATE2 = 28,
        IMGWARPING_TUMBLE = 29,
        IMGWARPING_TWIN = 30,
    }
}
