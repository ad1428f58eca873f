/// <summary>
/// Game-server versions (NetMng.m_nServerVer). From VER_10002_VALUE on, the world object sync
/// carries an extra block.
/// </summary>
public enum ENetServerVer
{
    VER_10002_VALUE = 10002,
}
