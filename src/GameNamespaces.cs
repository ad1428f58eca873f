/// <summary>
/// The game's own namespaces that some files import (Inter_Bag, Inter_Army_State, Inter_Atk_Castle_Info:
/// LOOM, LOOM.Network; NaverMgr: IPA; Msg_OpenBlockTile: Protocol) but take nothing from in this part of
/// the program. A namespace exists only through a type, so each holds this one marker.
/// </summary>
namespace LOOM { internal static class NamespaceMarker { } }
namespace LOOM.Network { internal static class NamespaceMarker { } }
namespace IPA { internal static class NamespaceMarker { } }
namespace Protocol { internal static class NamespaceMarker { } }
