/*
 * Declares a pending change to one object field, which can be encoded, merged into an earlier
 * change, and applied to a value.
 */
namespace NCMB.Internal
{
    /**
     * <summary>
     * <para>Dictionaryインスタンスの各フィールドを更新する際の処理のためのインターフェースを定義するクラスです。フィールド毎の更新の処理は、このインターフェースを実装することにより行います。</para>
     * </summary>
     */
    internal interface INCMBFieldOperation{
        object Encode ();
        INCMBFieldOperation MergeWithPrevious (INCMBFieldOperation previous);
        object Apply (object oldValue, NCMBObject obj, string key);
    }
}
