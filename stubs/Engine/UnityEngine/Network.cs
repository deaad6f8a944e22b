// Stand-in for the engine's networking (Network, NetworkPlayer, NetworkView, RPCs): there are no peers
// unless the host adds one. An RPC for this machine runs here, on the view's game object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RPCMode
	{
		Server,
		Others,
		All
	}

	public struct NetworkPlayer
	{
		public int id;

		public NetworkPlayer(int _id)
		{
			this.id = _id;
		}

		public static bool operator ==(NetworkPlayer _a, NetworkPlayer _b)
		{
			return _a.id == _b.id;
		}

		public static bool operator !=(NetworkPlayer _a, NetworkPlayer _b)
		{
			return _a.id != _b.id;
		}

		public override bool Equals(object _o)
		{
			return _o is NetworkPlayer p && p.id == this.id;
		}

		public override int GetHashCode()
		{
			return this.id;
		}

		public override string ToString()
		{
			return this.id.ToString();
		}
	}

	public static class Network
	{
		public static bool isServer;

		/// <summary>This machine; the server is player 0.</summary>
		public static NetworkPlayer player = new NetworkPlayer(0);

		public static void InitializeServer(int _connections, int _listenPort, bool _useNat)
		{
			Network.isServer = true;
		}
	}

	public class NetworkView : Behaviour
	{
		public void RPC(string _name, RPCMode _mode, params object[] _args)
		{
			if (_mode != RPCMode.Others && (Network.isServer || _mode == RPCMode.All))
			{
				this.Invoke(_name, _args);
			}
		}

		public void RPC(string _name, NetworkPlayer _target, params object[] _args)
		{
			if (_target == Network.player)
			{
				this.Invoke(_name, _args);
			}
		}

		private void Invoke(string _name, object[] _args)
		{
			foreach (Component c in this.gameObject.components.ToArray())
			{
				System.Reflection.MethodInfo m = c.GetType().GetMethod(_name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				if (m != null)
				{
					m.Invoke(c, _args);
				}
			}
		}
	}
}
