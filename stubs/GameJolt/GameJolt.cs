// Stand-in for the GameJolt API and its UI (namespaces GameJolt.API, GameJolt.API.Objects, GameJolt.UI):
// a sign-in and trophy service that is not rebuilt here. Nobody signs in; the UI logs what it would show,
// a trophy unlocked is logged and kept once, and no avatar can be downloaded. Only the members that src/ calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameJolt.API.Objects
{
    public class User
    {
        public string Name { get; private set; }
        public Sprite Avatar { get; private set; }

        public User(string name, string token) { Name = name; }

        /// <summary>There is no service to download from: the callback is told it failed.</summary>
        public void DownloadAvatar(Action<bool> callback)
        {
            if (callback != null) callback(false);
        }
    }
}

namespace GameJolt.API
{
    using GameJolt.API.Objects;

    public class Manager
    {
        public static Manager Instance { get; } = new Manager();

        /// <summary>Always null: nobody signs in here.</summary>
        public User CurrentUser { get { return null; } }
    }

    public static class Trophies
    {
        public static List<int> Unlocked { get; } = new List<int>();

        /// <summary>As the service does, a trophy is unlocked once: a repeated id is ignored.</summary>
        public static void Unlock(int id)
        {
            if (Unlocked.Contains(id)) return;
            Unlocked.Add(id);
            Debug.Log("[GameJolt] Trophy unlocked: " + id);
        }
    }
}

namespace GameJolt.UI
{
    public class Manager
    {
        public static Manager Instance { get; } = new Manager();

        public void ShowSignIn() { UnityEngine.Debug.Log("[GameJolt] Would show the sign-in window."); }
        public void ShowSignedInWindow() { UnityEngine.Debug.Log("[GameJolt] Would show the signed-in window."); }
        public void ShowTrophies() { UnityEngine.Debug.Log("[GameJolt] Would show the trophies."); }
    }
}
