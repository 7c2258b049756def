/// <summary>
/// 资源路径：编辑器直接读取，测试读本地打包目录，线上从资源服务器下载
/// </summary>
public enum ABPath
{
    编辑,
    测试,
    线上,
}
