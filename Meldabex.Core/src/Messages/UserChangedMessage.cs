/*
 * Carries either a User or a UserV2. Each constructor sets only one of them and leaves the other
 * null, so subscribers must check which one is present.
 */
using MvvmCross.Plugin.Messenger;
using Meldabex.API.Models;

namespace Meldabex.Core.Messages
	{
		public class UserChangedMessage : MvxMessage
			{
				public UserChangedMessage(object sender, User user) : base(sender)
					{
						User = user;
					}

				public UserChangedMessage(object sender, UserV2 userV2) : base(sender)
					{
						UserV2 = userV2;
					}

				public User User { get; }

				public UserV2 UserV2 { get; }
			}
	}
