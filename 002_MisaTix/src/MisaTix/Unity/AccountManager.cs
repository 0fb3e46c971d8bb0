using System;
using System.Collections.Generic;
using System.Linq;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity
{
    /// <summary>
    /// The settings kept on this device: the system settings, the accounts logged in with (their
    /// passwords when remembered, and their characters per server) and each account's settings.
    /// </summary>
    public class AccountManager
    {
        private const string SystemFileName = "system.xml";
        private const string AccountsFileName = "accounts.xml";

        private readonly IFileManager _files;
        private readonly List<Account> _accounts;
        private string _accountName;
        private AccountSettings _accountSettings;

        public AccountManager(IFileManager files)
        {
            _files = files;
            systemSettings = SettingsFile.Load<SystemSettings>(files, SystemFileName);
            _accounts = SettingsFile.Load<List<Account>>(files, AccountsFileName);
        }

        public event EventHandler<SettingsUpdatedEventEventArgs> onSettingsUpdatedEvent;

        public SystemSettings systemSettings { get; private set; }

        /// <summary>
        /// Every saved character of that server with its account.
        /// </summary>
        public IEnumerable<AccountCharacterTuple> KnownServerCharacters(sbyte serverId)
        {
            return _accounts.SelectMany(a => a.Characters.Where(c => c.ServerID == serverId).Select(c => new AccountCharacterTuple(a, c)));
        }

        /// <summary>
        /// Loads the account's own settings (defaults on its first login); SaveAll writes them back.
        /// </summary>
        public AccountSettings LoadAccountSettings(string accountName)
        {
            _accountName = accountName;
            _accountSettings = SettingsFile.Load<AccountSettings>(_files, AccountSettingsFileName(accountName));
            return _accountSettings;
        }

        /// <summary>
        /// Remembers a successful login: the account, its password if RememberPassword is on, and
        /// the character as the state shows it.
        /// </summary>
        public void OnLogin(sbyte serverId, string accountName, string password, IGameState state)
        {
            Account account = _accounts.FirstOrDefault(a => a.Name == accountName);
            if (account == null)
            {
                account = new Account { Name = accountName };
                _accounts.Add(account);
            }
            account.Password = systemSettings.RememberPassword ? password : string.Empty;
            account.Hardcore = state.MyPlayer.Hardcore;
            systemSettings.LastServerID = serverId;
            UpdateCharacter(serverId, accountName, state);
        }

        /// <summary>
        /// Records the character's corporation, level, ship and the time, and saves.
        /// </summary>
        public void UpdateCharacter(sbyte serverId, string accountName, IGameState state)
        {
            Account account = _accounts.FirstOrDefault(a => a.Name == accountName);
            if (account == null)
            {
                return;
            }
            Character character = account.Characters.FirstOrDefault(c => c.ServerID == serverId);
            if (character == null)
            {
                character = new Character { ServerID = serverId };
                account.Characters.Add(character);
            }
            character.Corporation = state.MyPlayer.MyCorporation == null ? string.Empty : state.MyPlayer.MyCorporation.Name;
            character.Level = state.MyShip.Level;
            character.Ship = state.MyShip.Class;
            character.LastActivity = DateTime.Now;
            Save();
        }

        /// <summary>
        /// Writes everything and tells the views that settings changed.
        /// </summary>
        public void SaveAll()
        {
            Save();
            if (onSettingsUpdatedEvent != null)
            {
                onSettingsUpdatedEvent(this, new SettingsUpdatedEventEventArgs());
            }
        }

        private void Save()
        {
            SettingsFile.Save(_files, SystemFileName, systemSettings);
            SettingsFile.Save(_files, AccountsFileName, _accounts);
            if (_accountSettings != null)
            {
                SettingsFile.Save(_files, AccountSettingsFileName(_accountName), _accountSettings);
            }
        }

        private static string AccountSettingsFileName(string accountName)
        {
            return "account_" + accountName + ".xml";
        }
    }
}
