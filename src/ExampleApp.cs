using UnityEngine;

//同一文件夹最好包含：App脚本，Prefabs预制体，2D图片资源
//脚本放Scripts/App文件夹，格式请参考[ExampleApp]
//全局脚本放在Scripts文件夹下
//Icon统一放在Sprites/UI/App文件夹下命名格式为AppName_Icon
//核心图片放在Sprites/Art下命名格式为Appname_image
//预制体放在Prefabs/App/(AppName)文件夹中

/// <summary>
/// 测试用App
/// </summary>
[CreateAssetMenu]
public class ExampleApp : AppBase {
    /// <summary>
    /// App本身直接对能量值的影响
    /// </summary>
    protected override void StationaryEffect() {
        // Regains one energy per second.
        Energy += 1 * Time.deltaTime;
    }
}
