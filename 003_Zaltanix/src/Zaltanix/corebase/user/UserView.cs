/*
 * Binds UserModel to a view whose Show override does nothing.
 */
using UnityEngine;
using zaltanix.json;
using Zaltanix.Frameworks.MVC;

namespace zaltanix.corebase.user
{
	public class UserView : View<UserModel>
	{
		protected override void Show(UserModel model)
		{
		}
	}
}
