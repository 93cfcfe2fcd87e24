namespace CalleVex.Common.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Res {

        /// <summary>
        ///   ALBUM을(를) 기준으로 재생횟수 설정을 원하시는 경우 이 설정을 사용하십시오.
        ///
        ///같은 ALBUM에 다른 ALBUM ARTIST가 포함되어 있다면, 개별 ALBUM별로 구분되어 카운팅 됩니다.
        /// </summary>
        public static string CTM_Album {
            get {
                return ResourceManager.GetString("CTM_Album", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ALBUM ARTIST을(를) 기준으로 재생횟수 설정을 원하시는 경우 이 설정을 사용하십시오.
        ///
        ///같은 ALBUM에 다른 ALBUM ARTIST가 포함되어 있다면, 개별로 구분하여 카운팅 됩니다.
        /// </summary>
        public static string CTM_AlbumArtist {
            get {
                return ResourceManager.GetString("CTM_AlbumArtist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0}
        ///의 앨범 아티스트 이미지 정보가 저장되어 있지 않습니다.
        ///앨범 아티스트 이미지를 신규 등록하시겠습니까?
        ///
        ///이후에도 등록 없이 변경을 원하시는 경우 Setting에서 설정이 가능합니다.
        /// </summary>
        public static string CTM_AlbumArtistImage {
            get {
                return ResourceManager.GetString("CTM_AlbumArtistImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   앨범명
        /// </summary>
        public static string CTM_AlbumName {
            get {
                return ResourceManager.GetString("CTM_AlbumName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   앨범은을(를) 기준으로 별점 설정을 원하시는 경우 이 설정을 사용하십시오.
        ///
        ///같은 앨범에 다른 ALBUM ARTIST가 포함되어 있다면 개별 ALBUM ARTIST별로 구분되어 별점이 적용됩니다.
        /// </summary>
        public static string CTM_AlbumRating {
            get {
                return ResourceManager.GetString("CTM_AlbumRating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   앨범은을(를) 기준으로 별점을 주는 예) 앨범내 모든 음원에 별점 동일하게 적용
        ///
        ///(참고 : 기본값은 ALBUM, ALBUM ARTIST 구분없이 동일 ALBUM에 별점 적용입니다. 동일 ALBUM내 다른 ALBUM ARTIST 별점을 다르게하고자 하는 경우는 세부설정에서 ALBUM 기준 설정을 변경해주세요.)
        /// </summary>
        public static string CTM_AlbumRatingEx {
            get {
                return ResourceManager.GetString("CTM_AlbumRatingEx", resourceCulture);
            }
        }
        
        /// <summary>
        ///   앨범 곡
        /// </summary>
        public static string CTM_AlbumTracks {
            get {
                return ResourceManager.GetString("CTM_AlbumTracks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   앨범보기
        /// </summary>
        public static string CTM_AlbumView {
            get {
                return ResourceManager.GetString("CTM_AlbumView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   전체 적용
        /// </summary>
        public static string CTM_AllApply {
            get {
                return ResourceManager.GetString("CTM_AllApply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   내장/외장디스크/모바일
        /// </summary>
        public static string CTM_AllInMyComputer {
            get {
                return ResourceManager.GetString("CTM_AllInMyComputer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   전체 음악
        /// </summary>
        public static string CTM_AllMusic {
            get {
                return ResourceManager.GetString("CTM_AllMusic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   전체 사진
        /// </summary>
        public static string CTM_AllPhoto {
            get {
                return ResourceManager.GetString("CTM_AllPhoto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   전체 동영상
        /// </summary>
        public static string CTM_AllVideo {
            get {
                return ResourceManager.GetString("CTM_AllVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   전체 동영상폴더
        /// </summary>
        public static string CTM_AllVideo2 {
            get {
                return ResourceManager.GetString("CTM_AllVideo2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Alternative
        /// </summary>
        public static string CTM_Alternative {
            get {
                return ResourceManager.GetString("CTM_Alternative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Alternative&amp;Punk
        /// </summary>
        public static string CTM_Alternative_Punk {
            get {
                return ResourceManager.GetString("CTM_Alternative_Punk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Alternative &amp; Rock
        /// </summary>
        public static string CTM_AlternRock {
            get {
                return ResourceManager.GetString("CTM_AlternRock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ambient / New Age
        /// </summary>
        public static string CTM_Ambient_New_Age {
            get {
                return ResourceManager.GetString("CTM_Ambient/New Age", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Americana
        /// </summary>
        public static string CTM_Americana {
            get {
                return ResourceManager.GetString("CTM_Americana", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AMG 정보 불러오는 중...
        /// </summary>
        public static string CTM_AMGLoading {
            get {
                return ResourceManager.GetString("CTM_AMGLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AMG 정보 저장 중...
        /// </summary>
        public static string CTM_AMGSave {
            get {
                return ResourceManager.GetString("CTM_AMGSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   조리개종류:
        /// </summary>
        public static string CTM_ApertureValue {
            get {
                return ResourceManager.GetString("CTM_ApertureValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   적용된 태그 리스트
        /// </summary>
        public static string CTM_AppliedTagList {
            get {
                return ResourceManager.GetString("CTM_AppliedTagList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   적용
        /// </summary>
        public static string CTM_Apply {
            get {
                return ResourceManager.GetString("CTM_Apply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   내용 전체적용
        /// </summary>
        public static string CTM_ApplyContentToAll {
            get {
                return ResourceManager.GetString("CTM_ApplyContentToAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   선택된 독립 음원에만 적용
        /// </summary>
        public static string CTM_ApplySelectedSong {
            get {
                return ResourceManager.GetString("CTM_ApplySelectedSong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   변경전 Sync 온/오프 변경
        /// </summary>
        public static string CTM_ApplySync {
            get {
                return ResourceManager.GetString("CTM_ApplySync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   선택 항목에 적용
        /// </summary>
        public static string CTM_ApplyToSelectedItem {
            get {
                return ResourceManager.GetString("CTM_ApplyToSelectedItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   아티스트
        /// </summary>
        public static string CTM_Artist {
            get {
                return ResourceManager.GetString("CTM_Artist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   아티스트명
        /// </summary>
        public static string CTM_ArtistName {
            get {
                return ResourceManager.GetString("CTM_ArtistName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   아티스트리뷰
        /// </summary>
        public static string CTM_ArtistReview {
            get {
                return ResourceManager.GetString("CTM_ArtistReview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   아티스트보기
        /// </summary>
        public static string CTM_ArtistView {
            get {
                return ResourceManager.GetString("CTM_ArtistView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Asian [TEST]
        /// </summary>
        public static string CTM_Asian {
            get {
                return ResourceManager.GetString("CTM_Asian", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ThunderMusic에 음악을 추가할 때 마다 물어보기
        /// </summary>
        public static string CTM_AskEverytimeMusicAdded {
            get {
                return ResourceManager.GetString("CTM_AskEverytimeMusicAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   오디오북
        /// </summary>
        public static string CTM_Audiobooks {
            get {
                return ResourceManager.GetString("CTM_Audiobooks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   오디오 CD
        /// </summary>
        public static string CTM_AudioCD {
            get {
                return ResourceManager.GetString("CTM_AudioCD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Audio Codec:
        /// </summary>
        public static string CTM_AudioCodec {
            get {
                return ResourceManager.GetString("CTM_AudioCodec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   자동매칭
        /// </summary>
        public static string CTM_AutoMatching {
            get {
                return ResourceManager.GetString("CTM_AutoMatching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   자동 수정 검색
        /// </summary>
        public static string CTM_AutoRevise {
            get {
                return ResourceManager.GetString("CTM_AutoRevise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   자동 수정 검색
        /// </summary>
        public static string CTM_AutoReviseFile {
            get {
                return ResourceManager.GetString("CTM_AutoReviseFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   자동 스캔 영역 선택
        /// </summary>
        public static string CTM_AutoScanGuide {
            get {
                return ResourceManager.GetString("CTM_AutoScanGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   일괄 스캔
        /// </summary>
        public static string CTM_AutoScanTitle {
            get {
                return ResourceManager.GetString("CTM_AutoScanTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   자동으로 모든 항목의 폭 조정
        /// </summary>
        public static string CTM_AutoSizeColumn {
            get {
                return ResourceManager.GetString("CTM_AutoSizeColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   자동 업데이트
        /// </summary>
        public static string CTM_AutoUpdate {
            get {
                return ResourceManager.GetString("CTM_AutoUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ThunderMusic에 추가된 음악이 있습니다.
        ///음악 정보를 업데이트 하시겠습니까?
        ///
        ///**. 추가한 음악 정보를 AMG 정보로 업데이트합니다. **
        ///(음저가 표기된 곡만 표시되며, 음저 표기가 없는 곡은 업데이트하지 않습니다.);음원 DB에 추가 저장된 정보가 있는 경우 사라질 수 있으니 유의바랍니다.;업데이트 할 음원을 선택하여 업데이트 하는 기능은 '수동 검색'을 선택하세요.
        /// </summary>
        public static string CTM_AutoUpdateInfo_AddedMusicMsg {
            get {
                return ResourceManager.GetString("CTM_AutoUpdateInfo_AddedMusicMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   기본정보
        /// </summary>
        public static string CTM_BaseInfo {
            get {
                return ResourceManager.GetString("CTM_BaseInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   기본
        /// </summary>
        public static string CTM_Basis {
            get {
                return ResourceManager.GetString("CTM_Basis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   일괄 파일 이름 변경
        /// </summary>
        public static string CTM_BatchFileRename {
            get {
                return ResourceManager.GetString("CTM_BatchFileRename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   WiFi Stick으로 변경후 음악을 전송할 수 있습니다.
        /// </summary>
        public static string CTM_BeforeDownloadFolderSet {
            get {
                return ResourceManager.GetString("CTM_BeforeDownloadFolderSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Big Band
        /// </summary>
        public static string CTM_Big_Band {
            get {
                return ResourceManager.GetString("CTM_Big Band", resourceCulture);
            }
        }
        
        /// <summary>
        ///   아티스트 정보
        /// </summary>
        public static string CTM_Biography {
            get {
                return ResourceManager.GetString("CTM_Biography", resourceCulture);
            }
        }
        
        /// <summary>
        ///   생년월일:
        /// </summary>
        public static string CTM_BirthDate {
            get {
                return ResourceManager.GetString("CTM_BirthDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   출신지:
        /// </summary>
        public static string CTM_BirthPlace {
            get {
                return ResourceManager.GetString("CTM_BirthPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   비트레이트
        /// </summary>
        public static string CTM_Bitrate {
            get {
                return ResourceManager.GetString("CTM_Bitrate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   비트레이트(kbit/m):
        /// </summary>
        public static string CTM_BitrateByMinColon {
            get {
                return ResourceManager.GetString("CTM_BitrateByMinColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   비트레이트:
        /// </summary>
        public static string CTM_BitrateColon {
            get {
                return ResourceManager.GetString("CTM_BitrateColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Blues
        /// </summary>
        public static string CTM_Blues {
            get {
                return ResourceManager.GetString("CTM_Blues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Blues-Rock
        /// </summary>
        public static string CTM_Blues_Rock {
            get {
                return ResourceManager.GetString("CTM_Blues-Rock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Boogie Woogie
        /// </summary>
        public static string CTM_Boogie_Woogie {
            get {
                return ResourceManager.GetString("CTM_Boogie Woogie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Bossa Nova
        /// </summary>
        public static string CTM_Bossa_Nova {
            get {
                return ResourceManager.GetString("CTM_Bossa Nova", resourceCulture);
            }
        }
        
        /// <summary>
        ///   새 전체 재생 목록-1
        /// </summary>
        public static string CTM_BreakTime {
            get {
                return ResourceManager.GetString("CTM_BreakTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   밝기 조정
        /// </summary>
        public static string CTM_BrightnessAdjustment {
            get {
                return ResourceManager.GetString("CTM_BrightnessAdjustment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   밝기 소프트웨어:
        /// </summary>
        public static string CTM_BrightnessProgram {
            get {
                return ResourceManager.GetString("CTM_BrightnessProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   촬영기기모델:
        /// </summary>
        public static string CTM_CameraModel {
            get {
                return ResourceManager.GetString("CTM_CameraModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   취소
        /// </summary>
        public static string CTM_Cancellation {
            get {
                return ResourceManager.GetString("CTM_Cancellation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   음악을 연결할 수 없습니다.
        /// </summary>
        public static string CTM_CannotPlay {
            get {
                return ResourceManager.GetString("CTM_CannotPlay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   음악의 정보를 AMG 정보로 업데이트 가능합니다.
        /// </summary>
        public static string CTM_CanUpdateMusicInfo {
            get {
                return ResourceManager.GetString("CTM_CanUpdateMusicInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ThunderMusic에 음악을 추가할 때 추가 음악의 정보를
        ///AMG 정보로 업데이트 할 건지 물어 볼 수 있습니다.
        ///음저가 표기된 곡만 표시되며,
        ///음저 표기가 없는 곡은 업데이트하지 않습니다.
        ///
        ///음원 DB에 추가 저장된 정보가 있는 경우 사라질 수 있으니
        ///유의바랍니다.
        ///
        ///*. 2012년 1월 중 업데이트 예정
        /// </summary>
        public static string CTM_CanUpdateWhenAddedMsg {
            get {
                return ResourceManager.GetString("CTM_CanUpdateWhenAddedMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   캡처모드:
        /// </summary>
        public static string CTM_CaptureType {
            get {
                return ResourceManager.GetString("CTM_CaptureType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   카테고리
        /// </summary>
        public static string CTM_Category {
            get {
                return ResourceManager.GetString("CTM_Category", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CD
        /// </summary>
        public static string CTM_CD {
            get {
                return ResourceManager.GetString("CTM_CD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   채널:
        /// </summary>
        public static string CTM_ChanelColon {
            get {
                return ResourceManager.GetString("CTM_ChanelColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   파일명 변경
        /// </summary>
        public static string CTM_ChangeFileName {
            get {
                return ResourceManager.GetString("CTM_ChangeFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   장르 이미지 변경
        /// </summary>
        public static string CTM_ChangeGenreImage {
            get {
                return ResourceManager.GetString("CTM_ChangeGenreImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   채널
        /// </summary>
        public static string CTM_Channel {
            get {
                return ResourceManager.GetString("CTM_Channel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   체크
        /// </summary>
        public static string CTM_Check {
            get {
                return ResourceManager.GetString("CTM_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   현재 폴더를 포함하여 하위 폴더에 있는 파일 바로가기가 모두 삭제됩니다.
        ///바로가기 파일 삭제 후 스캔 화면으로 이동, 일괄 스캔을 시작하시겠습니까?
        /// </summary>
        public static string CTM_CheckCheckBox {
            get {
                return ResourceManager.GetString("CTM_CheckCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ThunderMusic이 이미 실행중입니다.
        /// </summary>
        public static string CTM_CheckDuplicatescheduleTitle {
            get {
                return ResourceManager.GetString("CTM_CheckDuplicatescheduleTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Christma
        /// </summary>
        public static string CTM_Christma {
            get {
                return ResourceManager.GetString("CTM_Christma", resourceCulture);
            }
        }
        
        /// <summary>
        ///   클래스:
        /// </summary>
        public static string CTM_ClassTime {
            get {
                return ResourceManager.GetString("CTM_ClassTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Codec Required: X
        /// </summary>
        public static string CTM_Codec_Required {
            get {
                return ResourceManager.GetString("CTM_Codec_Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   색깔:
        /// </summary>
        public static string CTM_Color {
            get {
                return ResourceManager.GetString("CTM_Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   색상 정보:
        /// </summary>
        public static string CTM_ColorSpace {
            get {
                return ResourceManager.GetString("CTM_ColorSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   항목 초기화
        /// </summary>
        public static string CTM_ColumnInit {
            get {
                return ResourceManager.GetString("CTM_ColumnInit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   항목보기 설정
        /// </summary>
        public static string CTM_ColumnViewSettings {
            get {
                return ResourceManager.GetString("CTM_ColumnViewSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   한 항목을 오른쪽(V) 상자에서 왼쪽(V) 상자로 끌어 놓으십시오. 상자 안에서 항목을 끌어 순서를 조정하십시오.
        /// </summary>
        public static string CTM_ComboItemSelect {
            get {
                return ResourceManager.GetString("CTM_ComboItemSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   남기고 싶은 말
        /// </summary>
        public static string CTM_Comment {
            get {
                return ResourceManager.GetString("CTM_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   작곡자
        /// </summary>
        public static string CTM_Composer {
            get {
                return ResourceManager.GetString("CTM_Composer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   구성:
        /// </summary>
        public static string CTM_Composition {
            get {
                return ResourceManager.GetString("CTM_Composition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   조건
        /// </summary>
        public static string CTM_Condition {
            get {
                return ResourceManager.GetString("CTM_Condition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   매칭 조건 리스트
        /// </summary>
        public static string CTM_ConditionDuplicate {
            get {
                return ResourceManager.GetString("CTM_ConditionDuplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   변경이 적용됩니다.
        /// </summary>
        public static string CTM_ConfirmApplyChange {
            get {
                return ResourceManager.GetString("CTM_ConfirmApplyChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   선택한 앨범의 모든 음악이 삭제됩니다. 삭제하시겠습니까?
        /// </summary>
        public static string CTM_ConfirmDeleteAlbum {
            get {
                return ResourceManager.GetString("CTM_ConfirmDeleteAlbum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   선택한 가사가 삭제됩니다.
        ///계속하시겠습니까?
        /// </summary>
        public static string CTM_ConfirmDeleteLyrics {
            get {
                return ResourceManager.GetString("CTM_ConfirmDeleteLyrics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   소스 파일이 삭제됩니다.
        ///계속하시겠습니까?
        /// </summary>
        public static string CTM_ConfirmDeleteMusic {
            get {
                return ResourceManager.GetString("CTM_ConfirmDeleteMusic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   선택한 재생 목록을 삭제하시겠습니까? 이 작업은 취소할 수 없습니다.
        /// </summary>
        public static string CTM_ConfirmDeletePlayList {
            get {
                return ResourceManager.GetString("CTM_ConfirmDeletePlayList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   선택된 파일이 폴더에서 제거됩니다.
        ///계속하시겠습니까?
        /// </summary>
        public static string CTM_ConfirmRemoveFromFolder {
            get {
                return ResourceManager.GetString("CTM_ConfirmRemoveFromFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   선택된 파일이 목록에서 제거됩니다.
        ///계속하시겠습니까?
        /// </summary>
        public static string CTM_ConfirmRemoveSelected {
            get {
                return ResourceManager.GetString("CTM_ConfirmRemoveSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   관련 버전이 나와있지 않습니다. 확인 바랍니다.
        /// </summary>
        public static string CTM_ConfirmUpToAddedMsg {
            get {
                return ResourceManager.GetString("CTM_ConfirmUpToAddedMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   포함
        /// </summary>
        public static string CTM_Contain {
            get {
                return ResourceManager.GetString("CTM_Contain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   컨텐츠를 스캔하고 있습니다.
        /// </summary>
        public static string CTM_ContensManagerScan {
            get {
                return ResourceManager.GetString("CTM_ContensManagerScan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   제어과 움직이는 화면:
        /// </summary>
        public static string CTM_ControlMovingScreen {
            get {
                return ResourceManager.GetString("CTM_ControlMovingScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   제어 지역:
        /// </summary>
        public static string CTM_ControlRegion {
            get {
                return ResourceManager.GetString("CTM_ControlRegion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   컨버팅
        /// </summary>
        public static string CTM_ConvertFile {
            get {
                return ResourceManager.GetString("CTM_ConvertFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   커버 플로우 보기
        /// </summary>
        public static string CTM_CoverFlowView {
            get {
                return ResourceManager.GetString("CTM_CoverFlowView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   싱크생성
        /// </summary>
        public static string CTM_CreateSyncLyrics {
            get {
                return ResourceManager.GetString("CTM_CreateSyncLyrics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   크리에이터:
        /// </summary>
        public static string CTM_Creator {
            get {
                return ResourceManager.GetString("CTM_Creator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   크레딧
        /// </summary>
        public static string CTM_Credits {
            get {
                return ResourceManager.GetString("CTM_Credits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   데이터 CD
        /// </summary>
        public static string CTM_DataCD {
            get {
                return ResourceManager.GetString("CTM_DataCD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   데이터 없음
        /// </summary>
        public static string CTM_DataNotFound {
            get {
                return ResourceManager.GetString("CTM_DataNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   일자
        /// </summary>
        public static string CTM_Date {
            get {
                return ResourceManager.GetString("CTM_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DateAdded
        /// </summary>
        public static string CTM_DateAdded {
            get {
                return ResourceManager.GetString("CTM_DateAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DateLastPlayed
        /// </summary>
        public static string CTM_DateLastPlayed {
            get {
                return ResourceManager.GetString("CTM_DateLastPlayed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DateLastPlayed:
        /// </summary>
        public static string CTM_DateLastPlayedColon {
            get {
                return ResourceManager.GetString("CTM_DateLastPlayedColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DateLastSkipped
        /// </summary>
        public static string CTM_DateLastSkipped {
            get {
                return ResourceManager.GetString("CTM_DateLastSkipped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DateModified:
        /// </summary>
        public static string CTM_DateModified {
            get {
                return ResourceManager.GetString("CTM_DateModified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Date Picture Taken:
        /// </summary>
        public static string CTM_DatePictured {
            get {
                return ResourceManager.GetString("CTM_DatePictured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   촬영일시:
        /// </summary>
        public static string CTM_DatePicturedEx {
            get {
                return ResourceManager.GetString("CTM_DatePicturedEx", resourceCulture);
            }
        }
        
        /// <summary>
        ///   사진을 찍은 날짜:
        /// </summary>
        public static string CTM_DatePicturedEx2 {
            get {
                return ResourceManager.GetString("CTM_DatePicturedEx2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DatePublished
        /// </summary>
        public static string CTM_DatePublished {
            get {
                return ResourceManager.GetString("CTM_DatePublished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Day
        /// </summary>
        public static string CTM_Day {
            get {
                return ResourceManager.GetString("CTM_Day", resourceCulture);
            }
        }
        
        /// <summary>
        ///   사망일자:
        /// </summary>
        public static string CTM_DeathDate {
            get {
                return ResourceManager.GetString("CTM_DeathDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   되감기
        /// </summary>
        public static string CTM_DecreaseTime {
            get {
                return ResourceManager.GetString("CTM_DecreaseTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   볼륨 감소
        /// </summary>
        public static string CTM_DecreaseVolume {
            get {
                return ResourceManager.GetString("CTM_DecreaseVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   삭제
        /// </summary>
        public static string CTM_Delete {
            get {
                return ResourceManager.GetString("CTM_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   모니터링 폴더에 파일이 있는 경우 다시 추가 됩니다.
        /// </summary>
        public static string CTM_Delete_File_Monitored {
            get {
                return ResourceManager.GetString("CTM_Delete_File_Monitored", resourceCulture);
            }
        }
        
        /// <summary>
        ///   선택한 파일을 디스크에서 삭제 하시겠습니까?\n삭제한 파일은 복원할 수 없습니다.
        /// </summary>
        public static string CTM_Delete_Selected_Files {
            get {
                return ResourceManager.GetString("CTM_Delete_Selected_Files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   가사 삭제
        /// </summary>
        public static string CTM_DeletedSongWord {
            get {
                return ResourceManager.GetString("CTM_DeletedSongWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   전체 목록에서 삭제
        /// </summary>
        public static string CTM_DeleteInAllList {
            get {
                return ResourceManager.GetString("CTM_DeleteInAllList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   목록에서 삭제
        /// </summary>
        public static string CTM_DeleteInCurrentList {
            get {
                return ResourceManager.GetString("CTM_DeleteInCurrentList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   내 PC 목록에서 삭제
        /// </summary>
        public static string CTM_DeleteInCurrentListMyComputer {
            get {
                return ResourceManager.GetString("CTM_DeleteInCurrentListMyComputer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   가사 삭제
        /// </summary>
        public static string CTM_DeleteLyrics {
            get {
                return ResourceManager.GetString("CTM_DeleteLyrics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   내장/외장디스크/모바일 목록에서 삭제
        /// </summary>
        public static string CTM_DeleteMyComputer {
            get {
                return ResourceManager.GetString("CTM_DeleteMyComputer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   플레이 리스트에서 삭제
        /// </summary>
        public static string CTM_DeletePlayingMusic {
            get {
                return ResourceManager.GetString("CTM_DeletePlayingMusic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   태그 삭제
        /// </summary>
        public static string CTM_DeleteTag {
            get {
                return ResourceManager.GetString("CTM_DeleteTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   연결된 폴더에 파일이 있는 경우 다시 추가 됩니다.
        ///
        ///비디오목록에서 삭제 하시겠습니까?
        /// </summary>
        public static string CTM_DeleteVideoFromCM {
            get {
                return ResourceManager.GetString("CTM_DeleteVideoFromCM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   가사 삭제 중
        /// </summary>
        public static string CTM_DeletingSongWord {
            get {
                return ResourceManager.GetString("CTM_DeletingSongWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   설명:
        /// </summary>
        public static string CTM_Description {
            get {
                return ResourceManager.GetString("CTM_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   바탕 화면
        /// </summary>
        public static string CTM_Desktop {
            get {
                return ResourceManager.GetString("CTM_Desktop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   연결된 기기
        /// </summary>
        public static string CTM_Device {
            get {
                return ResourceManager.GetString("CTM_Device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   인증/전송된 음악 확인
        /// </summary>
        public static string CTM_DeviceAuthentication {
            get {
                return ResourceManager.GetString("CTM_DeviceAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   단말기의 음악 정보가 변경되었습니다. 확인하시려면 [기기 상세정보 조회] 아이콘을 클릭해주세요.
        /// </summary>
        public static string CTM_DeviceAuthentication_GetTrackInfo {
            get {
                return ResourceManager.GetString("CTM_DeviceAuthentication_GetTrackInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   단말의 음악정보 가져오기 기능을 이용할수 없습니다. 단말에 데이터 케이블을 연결해 주세요.
        /// </summary>
        public static string CTM_DeviceAuthentication_PhoneOnly {
            get {
                return ResourceManager.GetString("CTM_DeviceAuthentication_PhoneOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   인증/전송된 유효한 음악 확인을 위해 단말과 연결 후 [기기 상세정보 조회] 아이콘을 클릭해 주세요.
        /// </summary>
        public static string CTM_DeviceAuthentication_RichInfo {
            get {
                return ResourceManager.GetString("CTM_DeviceAuthentication_RichInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   연결된 기기 목록
        /// </summary>
        public static string CTM_DeviceList {
            get {
                return ResourceManager.GetString("CTM_DeviceList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   기기에 동기화되어 있는 재생 목록
        /// </summary>
        public static string CTM_DevicePlayList {
            get {
                return ResourceManager.GetString("CTM_DevicePlayList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   기기로 전송
        /// </summary>
        public static string CTM_DeviceTransfer {
            get {
                return ResourceManager.GetString("CTM_DeviceTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   플래시 방향:
        /// </summary>
        public static string CTM_Direction {
            get {
                return ResourceManager.GetString("CTM_Direction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   앨범이름:
        /// </summary>
        public static string CTM_DiscName {
            get {
                return ResourceManager.GetString("CTM_DiscName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   앨범#:
        /// </summary>
        public static string CTM_DiscNo {
            get {
                return ResourceManager.GetString("CTM_DiscNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   통신 중이니 네트워크 연결을 해제하지 마세요.
        /// </summary>
        public static string CTM_DisconnectNet {
            get {
                return ResourceManager.GetString("CTM_DisconnectNet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   통신 중이니 네트워크 연결을 해제하지 마세요.
        ///네트워크 연결을 해제해 주세요.
        /// </summary>
        public static string CTM_DisconnectNetErr {
            get {
                return ResourceManager.GetString("CTM_DisconnectNetErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   표시가사 간격
        /// </summary>
        public static string CTM_DisplaySyncGap {
            get {
                return ResourceManager.GetString("CTM_DisplaySyncGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   곡을 삭제하시겠습니까?
        /// </summary>
        public static string CTM_DoCancelDel {
            get {
                return ResourceManager.GetString("CTM_DoCancelDel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   가사 입력
        /// </summary>
        public static string CTM_DoEnterSongWord {
            get {
                return ResourceManager.GetString("CTM_DoEnterSongWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   선택한 항목을 삭제하시겠습니까?
        /// </summary>
        public static string CTM_DoneCancelDel {
            get {
                return ResourceManager.GetString("CTM_DoneCancelDel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   업데이트 안하기
        /// </summary>
        public static string CTM_DoNotUpdate {
            get {
                return ResourceManager.GetString("CTM_DoNotUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   전체 목록에서 재생 횟수를 0회로 초기화 하시겠습니까?
        /// </summary>
        public static string CTM_DoResetPlayCount {
            get {
                return ResourceManager.GetString("CTM_DoResetPlayCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   선택한 폴더만 스캔합니다.
        /// </summary>
        public static string CTM_DoScan {
            get {
                return ResourceManager.GetString("CTM_DoScan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   단축 감소
        /// </summary>
        public static string CTM_Down {
            get {
                return ResourceManager.GetString("CTM_Down", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DRM
        /// </summary>
        public static string CTM_DRM {
            get {
                return ResourceManager.GetString("CTM_DRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DRM:
        /// </summary>
        public static string CTM_DRMColon {
            get {
                return ResourceManager.GetString("CTM_DRMColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DRM Protected
        /// </summary>
        public static string CTM_DRMProtected {
            get {
                return ResourceManager.GetString("CTM_DRMProtected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   편집
        /// </summary>
        public static string CTM_Edit {
            get {
                return ResourceManager.GetString("CTM_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   앨범 이름 편집
        /// </summary>
        public static string CTM_EditAlbumName {
            get {
                return ResourceManager.GetString("CTM_EditAlbumName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   가사 편집
        /// </summary>
        public static string CTM_EditLyrics {
            get {
                return ResourceManager.GetString("CTM_EditLyrics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   이름 수정
        /// </summary>
        public static string CTM_EditName {
            get {
                return ResourceManager.GetString("CTM_EditName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   새 가사 편집
        /// </summary>
        public static string CTM_EditNewLyrics {
            get {
                return ResourceManager.GetString("CTM_EditNewLyrics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   스마트 재생 목록 편집
        /// </summary>
        public static string CTM_EditSmartPlayList {
            get {
                return ResourceManager.GetString("CTM_EditSmartPlayList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   조건에 맞는 값을 등록해 주세요
        /// </summary>
        public static string CTM_EmptyConditionValue {
            get {
                return ResourceManager.GetString("CTM_EmptyConditionValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   종료시간
        /// </summary>
        public static string CTM_EndTime {
            get {
                return ResourceManager.GetString("CTM_EndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   검색어를 입력해 주세요.
        /// </summary>
        public static string CTM_EnterKeyword {
            get {
                return ResourceManager.GetString("CTM_EnterKeyword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   이퀄 입니다.
        /// </summary>
        public static string CTM_Equal {
            get {
                return ResourceManager.GetString("CTM_Equal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Acoustic
        /// </summary>
        public static string CTM_EqualizeAcoustic {
            get {
                return ResourceManager.GetString("CTM_EqualizeAcoustic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Bass Booster
        /// </summary>
        public static string CTM_EqualizeBassBooster {
            get {
                return ResourceManager.GetString("CTM_EqualizeBassBooster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Bass Reducer
        /// </summary>
        public static string CTM_EqualizeBassReducer {
            get {
                return ResourceManager.GetString("CTM_EqualizeBassReducer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Classical
        /// </summary>
        public static string CTM_EqualizeClassical {
            get {
                return ResourceManager.GetString("CTM_EqualizeClassical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Dance
        /// </summary>
        public static string CTM_EqualizeDance {
            get {
                return ResourceManager.GetString("CTM_EqualizeDance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Deep
        /// </summary>
        public static string CTM_EqualizeDeep {
            get {
                return ResourceManager.GetString("CTM_EqualizeDeep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Electronic
        /// </summary>
        public static string CTM_EqualizeElectronic {
            get {
                return ResourceManager.GetString("CTM_EqualizeElectronic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Flat
        /// </summary>
        public static string CTM_EqualizeFlat {
            get {
                return ResourceManager.GetString("CTM_EqualizeFlat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hip-Hop
        /// </summary>
        public static string CTM_EqualizeHipHop {
            get {
                return ResourceManager.GetString("CTM_EqualizeHipHop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Jazz
        /// </summary>
        public static string CTM_EqualizeJazz {
            get {
                return ResourceManager.GetString("CTM_EqualizeJazz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Latin
        /// </summary>
        public static string CTM_EqualizeLatin {
            get {
                return ResourceManager.GetString("CTM_EqualizeLatin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Loudness
        /// </summary>
        public static string CTM_EqualizeLoudness {
            get {
                return ResourceManager.GetString("CTM_EqualizeLoudness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Lounge
        /// </summary>
        public static string CTM_EqualizeLounge {
            get {
                return ResourceManager.GetString("CTM_EqualizeLounge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   이퀄라이저
        /// </summary>
        public static string CTM_Equalizer {
            get {
                return ResourceManager.GetString("CTM_Equalizer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   발라드
        /// </summary>
        public static string CTM_EqualizerBalad {
            get {
                return ResourceManager.GetString("CTM_EqualizerBalad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   카페
        /// </summary>
        public static string CTM_EqualizerCafe {
            get {
                return ResourceManager.GetString("CTM_EqualizerCafe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   교회
        /// </summary>
        public static string CTM_EqualizerChurch {
            get {
                return ResourceManager.GetString("CTM_EqualizerChurch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   클럽
        /// </summary>
        public static string CTM_EqualizerClub {
            get {
                return ResourceManager.GetString("CTM_EqualizerClub", resourceCulture);
            }
        }
        
        /// <summary>
        ///   콘서트
        /// </summary>
        public static string CTM_EqualizerConcert {
            get {
                return ResourceManager.GetString("CTM_EqualizerConcert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   댄스
        /// </summary>
        public static string CTM_EqualizerDance {
            get {
                return ResourceManager.GetString("CTM_EqualizerDance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   일반
        /// </summary>
        public static string CTM_EqualizerNormal {
            get {
                return ResourceManager.GetString("CTM_EqualizerNormal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   R&amp;B
        /// </summary>
        public static string CTM_EqualizerRNB {
            get {
                return ResourceManager.GetString("CTM_EqualizerRNB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   락
        /// </summary>
        public static string CTM_EqualizerRock {
            get {
                return ResourceManager.GetString("CTM_EqualizerRock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   이퍼루이저 설정
        /// </summary>
        public static string CTM_EqualizerSettings {
            get {
                return ResourceManager.GetString("CTM_EqualizerSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   스튜디오
        /// </summary>
        public static string CTM_EqualizerStudio {
            get {
                return ResourceManager.GetString("CTM_EqualizerStudio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ERROR_VALUE(잘못된 값):
        /// </summary>
        public static string CTM_ERROR_VALUE {
            get {
                return ResourceManager.GetString("CTM_ERROR_VALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ETC 정보가 없는 앨범
        /// </summary>
        public static string CTM_ETCAlbumName {
            get {
                return ResourceManager.GetString("CTM_ETCAlbumName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ETC 정보가 없는 아티스트
        /// </summary>
        public static string CTM_ETCArtistName {
            get {
                return ResourceManager.GetString("CTM_ETCArtistName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ETC 정보가 없는 장르
        /// </summary>
        public static string CTM_ETCGenreName {
            get {
                return ResourceManager.GetString("CTM_ETCGenreName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   전송 제외 음원 보기
        /// </summary>
        public static string CTM_Exclusion_transfer {
            get {
                return ResourceManager.GetString("CTM_Exclusion_transfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EXIF 데이터를 지움:
        /// </summary>
        public static string CTM_ExifDataOn {
            get {
                return ResourceManager.GetString("CTM_ExifDataOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EXIF 정보:
        /// </summary>
        public static string CTM_ExifInfo {
            get {
                return ResourceManager.GetString("CTM_ExifInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EXIF 버전:
        /// </summary>
        public static string CTM_ExifVersion {
            get {
                return ResourceManager.GetString("CTM_ExifVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ThunderMusic을 실행할 수 없습니다.
        ///** DRM을 인증 받지 않았거나 만료가 되었는지 확인 바랍니다. **
        /// </summary>
        public static string CTM_ExpiredDRMFile {
            get {
                return ResourceManager.GetString("CTM_ExpiredDRMFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   노출:
        /// </summary>
        public static string CTM_Exposure {
            get {
                return ResourceManager.GetString("CTM_Exposure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   자주 듣는 곡
        /// </summary>
        public static string CTM_FavoriteMusic {
            get {
                return ResourceManager.GetString("CTM_FavoriteMusic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   자주 듣는 곡     （별점×재생횟수가 높은 순으로 50곡 재생합니다.）
        /// </summary>
        public static string CTM_FavoriteMusicEx {
            get {
                return ResourceManager.GetString("CTM_FavoriteMusicEx", resourceCulture);
            }
        }
        
        /// <summary>
        ///   파일 경로:
        /// </summary>
        public static string CTM_File {
            get {
                return ResourceManager.GetString("CTM_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ThunderMusic에 파일을 추가할 때 이 폴더도 모니터링 합니다.
        /// </summary>
        public static string CTM_FileAddDescription {
            get {
                return ResourceManager.GetString("CTM_FileAddDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ThunderMusic에 파일을 추가할 때 이 폴더는 모니터링하지 않습니다.
        /// </summary>
        public static string CTM_FileAddDescription2 {
            get {
                return ResourceManager.GetString("CTM_FileAddDescription2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   파일 수:
        /// </summary>
        public static string CTM_FileCount {
            get {
                return ResourceManager.GetString("CTM_FileCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   파일 형식:
        /// </summary>
        public static string CTM_FileFormat {
            get {
                return ResourceManager.GetString("CTM_FileFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   기기 내 파일
        /// </summary>
        public static string CTM_FileInDevice {
            get {
                return ResourceManager.GetString("CTM_FileInDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   파일 정보
        /// </summary>
        public static string CTM_FileInfo {
            get {
                return ResourceManager.GetString("CTM_FileInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   파일 불러오기 완료
        /// </summary>
        public static string CTM_FileLoadComplete {
            get {
                return ResourceManager.GetString("CTM_FileLoadComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   파일 불러오는 중...
        /// </summary>
        public static string CTM_FileLoading {
            get {
                return ResourceManager.GetString("CTM_FileLoading", resourceCulture);
            }
        }
    }
}
