/*
 * Attaches nine object-reference components to its own GameObject and keeps a typed handle to
 * each, then acts as a broadcaster. Init hands the game manager to every component on the
 * GameObject that implements IReference, and UpShow, UpClose and UpAllClose pass the same tag
 * string to all of them. The typed properties stay null until Init runs.
 */
using UnityEngine;
using System.Linq;
using EscapeSystem.ObjReferenceInterface;

namespace EscapeSystem
{
    /// <summary>
    /// オブジェクト参照群
    /// </summary>
    public class ObjReferenceGroup : MonoBehaviour
    {
        /// <summary>
        /// Held only to pass on to the components during Init.
        /// </summary>
        private BaseGameManager manager;

        public EscapeSystem.ObjReference.EscapeDoor GetEscapeDoor { get; private set; }
        public EscapeSystem.ObjReference.WhiteShelf GetWhiteShelf { get; private set; }
        public EscapeSystem.ObjReference.BlackShelf GetBlackShelf { get; private set; }
        public EscapeSystem.ObjReference.Bed GetBed { get; private set; }
        public EscapeSystem.ObjReference.Painting GetPainting { get; private set; }
        public EscapeSystem.ObjReference.Counter GetCounter { get; private set; }
        public EscapeSystem.ObjReference.Freezer GetFreezer { get; private set; }
        public EscapeSystem.ObjReference.Sofa GetSofa { get; private set; }
        public EscapeSystem.ObjReference.RoomTV GetRoomTV { get; private set; }

        public void Init(BaseGameManager _manager)
        {
            manager = _manager;

            // Components are added before the broadcast below so that GetComponents finds them;
            // each Init call adds a fresh set rather than reusing existing ones.
            GetEscapeDoor = gameObject.AddComponent<EscapeSystem.ObjReference.EscapeDoor>();
            GetWhiteShelf = gameObject.AddComponent<EscapeSystem.ObjReference.WhiteShelf>();
            GetBlackShelf = gameObject.AddComponent<EscapeSystem.ObjReference.BlackShelf>();
            GetBed = gameObject.AddComponent<EscapeSystem.ObjReference.Bed>();
            GetPainting = gameObject.AddComponent<EscapeSystem.ObjReference.Painting>();
            GetCounter = gameObject.AddComponent<EscapeSystem.ObjReference.Counter>();
            GetFreezer = gameObject.AddComponent<EscapeSystem.ObjReference.Freezer>();
            GetSofa = gameObject.AddComponent<EscapeSystem.ObjReference.Sofa>();
            GetRoomTV = gameObject.AddComponent<EscapeSystem.ObjReference.RoomTV>();

            // Collects every IReference component on this GameObject, including any attached
            // outside Init, and initializes each one with the manager.
            gameObject.GetComponents<IReference>().ToList().ForEach(ireference => ireference.Init(manager));
        }

        public void UpShow(string upobjtag)
        {
            // Forwards the tag to every IReference in GetComponents order; with none attached, the
            // call does nothing.
            gameObject.GetComponents<IReference>().ToList().ForEach(ireference => ireference.UpShow(upobjtag));
        }

        public void UpClose(string upobjtag)
        {
            gameObject.GetComponents<IReference>().ToList().ForEach(ireference => ireference.UpClose(upobjtag));
        }

        public void UpAllClose(string upobjtag)
        {
            gameObject.GetComponents<IReference>().ToList().ForEach(ireference => ireference.UpAllClose(upobjtag));
        }
    }
}
