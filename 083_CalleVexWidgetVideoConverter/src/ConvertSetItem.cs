using CalleVex.Common.VideoConverter;

namespace CalleVex.Widget.VideoConverter
{
    /// <summary>
    /// Conversion settings for one run; fields are public and hold no checks, so callers must keep
    /// them consistent.
    /// </summary>
    public class ConvertSetItem
    {
        /// <summary>
        /// 디바이스 물리적인 정보 
        /// </summary>
        public DevicePhysicalInfo _physicalInfo;
        /// <summary>
        /// 취소버튼이나 저장버튼 여부 체크
        /// </summary>
        public bool _bGetValue;
        /// <summary>
        /// Nothing in this class sets or reads this, separate from the target model name below.
        /// </summary>
        public string _modelName;
        /// <summary>
        /// 파일확장자명
        /// </summary>
        public string _targetExt;
        /// <summary>
        /// 저장경로
        /// </summary>
        public string _targetPath;
        /// <summary>
        /// 0: 자막사용 1: 자막사용안함
        /// </summary>
        public bool _useCaption;
        /// <summary>
        /// 0: 화질유지 1: 전송용변환
        /// </summary>
        public bool _convertMovie;
        /// <summary>
        /// 자막의 크기
        /// </summary>
        public int _captionSize;
        /// <summary>
        /// 0: 영상비 유지 1: 가로세로 비율 늘려 저장 2: 가로세로 비율 자르기
        /// </summary>
        public int _stretchMode;

        /// <summary>
        /// Limits are kept as strings, so any numeric parsing and validation happens where they are
        /// used.
        /// </summary>
        public string _maxResolution;
        public string _maxBitrate;
        public string _maxFrame;
        ///타겟 단말 모델명
        public string _targetModelName;
        //선택한 장치
        public int _selectDeviceID;
        /// <summary>
        /// Only the physical info and the saved flag get values here; strings stay null and numbers
        /// zero until set.
        /// </summary>
        public ConvertSetItem() 
        {
            _physicalInfo = new DevicePhysicalInfo();
            // Starts false so settings count as unconfirmed until a save sets it.
            _bGetValue = false;
        }
    }
}
