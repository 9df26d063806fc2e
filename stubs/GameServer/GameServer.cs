// Stand-in for the game's server: a plain in-process store of accounts (credentials, avatar,
// profile background and decor, and messages waiting for the user's next sign-in).
using System;
using System.Collections.Generic;

public class GameServer {
    public class Account {
        public string Id;
        public string AvatarId;
        public string BackgroundId;
        public string DecorId;
        public readonly Queue<string> PendingMessages = new Queue<string>();
    }

    public static readonly GameServer Instance = new GameServer();

    private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();

    /// <summary>False while the server cannot be reached.</summary>
    public bool Online = true;

    /// <summary>Signs in the account with this id, or opens a new one when the id is unknown or
    /// empty. Null while offline.</summary>
    public Account SignIn(string id) {
        if (!Online) {
            return null;
        }
        Account account;
        if (string.IsNullOrEmpty(id) || !_accounts.TryGetValue(id, out account)) {
            account = new Account { Id = string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString("N") : id };
            _accounts[account.Id] = account;
        }
        return account;
    }
}
