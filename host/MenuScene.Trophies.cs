using System.Collections.Generic;
using DataTransfer;
using UnityEngine;

namespace GameHost
{
	public static partial class Scenes
	{
		// The trophy room: a shelf slot per achievement (a highlight and a trophy, blank placeholders),
		// and the social buttons: log in shown while nobody is logged in, the connected mark while someone is, invite.
		static partial void MenuTrophyRoom(MenuManager menu, GameObject trophyScreen)
		{
			menu.trophyRoom = Add<TrophyRoomUI>(trophyScreen, room => room.shelves = new List<ShelfSlot>());
			foreach (string trophy in TrophyNames)
			{
				GameObject shelf = Obj(trophy + " shelf", trophyScreen);
				menu.trophyRoom.shelves.Add(new ShelfSlot
				{
					achievement = trophy,
					highlight = Add<TweenAlpha>(Obj(trophy + " highlight", shelf)),
					trophyItem = Add<TweenColor>(Obj(trophy + " trophy", shelf)),
				});
			}

			GameObject social = Obj("Social", trophyScreen);
			GameObject logIn = Button("LogInButton", social);
			Add<SendDataButton>(logIn, send => send.dataType = DataType.RequestSocialLogIn);
			Add<SendDataButton>(Button("InviteButton", social), send => send.dataType = DataType.RequestSocialInvite);
			Add<SocialStatusChecker>(social, checker => checker.holdedObject = logIn);
			Add<LogInChecker>(social, checker => checker.holdedObject = Label("Connected", social, "Connected").gameObject);
		}
	}
}
