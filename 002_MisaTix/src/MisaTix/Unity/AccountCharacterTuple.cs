/*
 * Pairs a stored account with one of its characters so both travel as one value, exposing the
 * account's name, password and whether a password is stored.
 */
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity
{
	public class AccountCharacterTuple
	{
		public Account account { get; private set; }

		public Character character { get; private set; }

		public string accountName
		{
			get
			{
				return account.Name;
			}
		}

		public string accountPassword
		{
			get
			{
				return account.Password;
			}
		}

		public bool isPasswordSaved
		{
			get
			{
				// Null and empty both count as no saved password.
				return !string.IsNullOrEmpty(account.Password);
			}
		}
		
		public AccountCharacterTuple(Account accnt, Character chr)
		{
			account = accnt;
			character = chr;
		}

		public override string ToString()
		{
			// Produces seven lines, each ending in a newline, one per value in argument order.
			return string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}\n",
				account.Name, account.Hardcore, 
				character.ServerID, character.Corporation, 
				character.Level, character.Ship, character.LastActivity);
		}

	}
}
