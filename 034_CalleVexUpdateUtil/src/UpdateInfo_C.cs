namespace CalleVex.Update.Util
{
    //*************************************
    //Version結果列挙型
    //*************************************

    public enum VERSION_RESULT
    {

        /// <summary>
        /// Only the first value is fixed at 0, and the rest count up in order. Inserting a member
        /// in the middle changes the numbers of the ones after it.
        /// </summary>
        EQUALS              = 0,    //同バージョン
        GREATER_THAN        ,   //クラウドの方が新しい
        LESS_THAN           ,   //ローカルの方が新しい
        FAIL                    ,   //失敗
        // Names under which the main stage (092) compares its own version strings: the first
        // (local) one equal to, older than or newer than the second, or not a version.
        SAME                = EQUALS,
        FIRST_IS_OLD        = GREATER_THAN,
        FIRST_IS_NEW        = LESS_THAN,
        FORMAT_ERROR        = FAIL

    }


    //*************************************
    //アップデート結果列挙型
    //*************************************

    public enum UPDATE_RESULT
    {
        /// <summary>
        /// FAIL is 0, so a default or uninitialised UPDATE_RESULT reads as FAIL.
        /// </summary>
        FAIL,                       //通信エラー
        COMPLETE_END,               //アップデート完了（アップデートをしたケース）
        LOCALIS_LATEST          ,   //アラートをだしてアプリ起動
        LOCALIS_OLD             ,   //アップデートモジュールの更新をしてアプリ起動（アップデート無し）
        NETWORK_DISCONNECT      ,   //アプリ起動（ネットワーク未接続）
        SERVER_NOTFOUND         ,
        FILE_DOWN_FAIL          ,
        FILE_ACCESS_FAIL        ,   //ファイルアクセスエラー
        NETWORK_CONNECT         ,   //ネットワーク接続

        // the names under which BackgroundProcess reports the same results
        MAINSTAGE_DONE          = COMPLETE_END,
        AGENT_DONE              = LOCALIS_LATEST,
        DONE_WITH_EXIT          = LOCALIS_OLD,
        // Names under which the main stage (092) reads them: a new version to offer, none, and a
        // failed check; the failures that BackgroundProcess does not tell apart stand alone.
        StatusSoftwareUpdate    = DONE_WITH_EXIT,
        StatusNoUpdate          = AGENT_DONE,
        IsUpdateError           = FAIL,
        IsBackCheckError        = NETWORK_CONNECT + 1,
        IsGetTypeListError      = NETWORK_CONNECT + 2,
        UpdateDownloadError     = NETWORK_CONNECT + 3,
        PreProcessError         = NETWORK_CONNECT + 4,
        UpdateDriverError       = NETWORK_CONNECT + 5,


    }

    //*************************************
    //アップデートモード列挙型
    //*************************************

    public enum UPDATE_MODE
    {
        /// <summary>
        /// The values are implicit, counting up from 0 in declaration order.
        /// </summary>
        DONE_UPDATE         ,       //アップデートサーバにバージョン問い合わせ
        MAINSTAAGE_UPDATE   ,       //本体アップデート
        AGENT_UPDATE        ,       //エージェントアップデート


    }

    //*************************************
    //クラウドリクエスト結果コード列挙型
    //*************************************

    public enum URLREQUEST_RESULT
    {
        /// <summary>
        /// These values are explicit codes, so casting a reply code such as 300 maps directly onto
        /// a member. Any other number casts to an unnamed value.
        /// </summary>
        QUERY_SUCCESS               = 200,      //アップデートがある
        QUERY_INVALIDE_VERSION      = 300,      //アップデートは無い
        QUERY_ERR_VERPARAM          = 400,      //アップデートサーバのクエリパラメータエラー
        QUERY_ERR_MODEPARAM         = 500,      //アップデートサーバのクエリパラメータエラー
        QUERY_FAIL                  = 999,      //ネットワーク接続はできないはず・・・・

    }

    //*************************************
    //ネットワーク接続確認ポップアップの結果 (bConnectIntetnet)
    //*************************************

    public enum INTERNET_ERROR
    {
        INTERNET_ERROR_CLOSE        = 1,        //再試行: ダウンロードをやり直す
    }


}
