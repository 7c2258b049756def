using Zenject;

// 脚本唯一路径
//#BEGINPATH#Assets/Ni-Dortanor/UGame/Data/Scripts/Manager/UDataInstaller.cs

// 插入自定义文本码
//#BEGINCODE#
public class UDataInstaller : MonoInstaller
{
	public override void InstallBindings()
	{
		// Constructed for its side effect: the constructor registers itself as
		// UDataSupport.Instance, so this must run before anything reads that instance.
		new DataSupport();
		// Each manager copies its table in its constructor, so the data tables must already be
		// loaded when these are first resolved.
		Container.Bind<UMgrResearch>().AsSingle();
		Container.Bind<UMgrShop>().AsSingle();
		Container.Bind<UMgrTask>().AsSingle();
	}
}
