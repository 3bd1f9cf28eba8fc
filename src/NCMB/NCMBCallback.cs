using System.Collections.Generic;

namespace NCMB
{
	/**
	 * <summary>指定のクラスの保存、更新、削除完了時に実行される処理を定義するデリゲートです。</summary>
	 */
    public delegate void NCMBCallback (NCMBException error);
    /**
     * <summary>オブジェクト取得の完了時に実行される処理のデリゲートです。 データは最初のオブジェクトが渡されます。</summary>
     */
    public delegate void NCMBGetCallback<T> (T obj, NCMBException error);
    /**
     * <summary>オブジェクト取得の完了時に実行される処理のデリゲートです。 データは取得したオブジェクトのリストが渡されます。</summary>
     */
    public delegate void NCMBQueryCallback<T> (List<T> objects, NCMBException error);
    /**
     * <summary>指定したクエリーの件数取得完了時に実行される処理を定義するデリゲートです。 取得した件数を返します。</summary>
     */
    public delegate void NCMBCountCallback (int count, NCMBException error);
    /**
     * <summary>ファイルデータを取得完了時に実行される処理のデリゲートです。取得したファイルのバイナリデータを返します。</summary>
     */
    public delegate void NCMBGetFileCallback (byte[] data, NCMBException error);
    /**
     * <summary>Cloud Code実行完了時に実行される処理のデリゲートです。Cloud Codeからレスポンスを返すデータを返します。</summary>
     */
    public delegate void NCMBExecuteScriptCallback (byte[] data, NCMBException error);
}
