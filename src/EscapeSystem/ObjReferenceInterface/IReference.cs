/*
 * Contract for objects that are initialized by the manager and react to close-ups being shown or
 * closed by tag.
 */
namespace EscapeSystem.ObjReferenceInterface
{
    /// <summary>
    /// オブジェクト参照のインターフェース
    /// </summary>
    public interface IReference
    {
        void Init(BaseGameManager _manager);

        void UpShow(string upobjtag);

        void UpClose(string upobjtag);

        void UpAllClose(string upobjtag);
    }
}
