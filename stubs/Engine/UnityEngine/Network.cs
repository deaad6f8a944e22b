// Stand-in for the engine's networking (Network, NetworkPlayer, NetworkView, RPCs): there are no peers
// unless the host adds one (Network.Connect). An RPC for this machine runs here, on the scripts beside
// the network views; one for a peer goes to the receiver that the host gave for it.
using System;
using System.Collections.Generic;
using System.Reflection;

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

	public struct NetworkMessageInfo
	{
		public NetworkPlayer sender;
	}

	public static class Network
	{
		public static bool isServer;

		/// <summary>This machine; the server is player 0.</summary>
		public static NetworkPlayer player = new NetworkPlayer(0);

		private static readonly Dictionary<int, Action<string, object[]>> peers = new Dictionary<int, Action<string, object[]>>();

		private static int nextPeer = 1;

		public static void InitializeServer(int _connections, int _listenPort, bool _useNat)
		{
			Network.isServer = true;
			Network.peers.Clear();
		}

		/// <summary>The host: a peer connects, and every script hears OnPlayerConnected. RPCs for it go to _receive.</summary>
		public static NetworkPlayer Connect(Action<string, object[]> _receive)
		{
			NetworkPlayer peer = new NetworkPlayer(Network.nextPeer++);
			Network.peers[peer.id] = _receive;
			Network.Broadcast("OnPlayerConnected", peer);
			return peer;
		}

		public static bool IsConnected(NetworkPlayer _peer)
		{
			return Network.peers.ContainsKey(_peer.id);
		}

		/// <summary>The host: the peer sends an RPC to this machine.</summary>
		public static void Send(NetworkPlayer _from, string _name, params object[] _args)
		{
			if (!Network.IsConnected(_from))
			{
				return;
			}
			foreach (Object o in Object.FindObjectsOfType(typeof(NetworkView)))
			{
				((NetworkView)o).Invoke(_name, _args, _from);
			}
		}

		public static void CloseConnection(NetworkPlayer _target, bool _sendDisconnectionNotification)
		{
			if (Network.peers.Remove(_target.id))
			{
				Network.Broadcast("OnPlayerDisconnected", _target);
			}
		}

		internal static void Deliver(NetworkPlayer _to, string _name, object[] _args)
		{
			Action<string, object[]> receive;
			if (Network.peers.TryGetValue(_to.id, out receive))
			{
				receive(_name, _args);
			}
		}

		internal static IEnumerable<int> PeerIds()
		{
			return new List<int>(Network.peers.Keys);
		}

		private static void Broadcast(string _message, NetworkPlayer _player)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(MonoBehaviour)))
			{
				((MonoBehaviour)o).CallMessage(_message, _player);
			}
		}
	}

	public class NetworkView : Behaviour
	{
		public void RPC(string _name, RPCMode _mode, params object[] _args)
		{
			if (_mode == RPCMode.All || (_mode == RPCMode.Server && Network.isServer))
			{
				this.Invoke(_name, _args, Network.player);
			}
			if (_mode != RPCMode.Server)
			{
				foreach (int peer in Network.PeerIds())
				{
					Network.Deliver(new NetworkPlayer(peer), _name, _args);
				}
			}
		}

		public void RPC(string _name, NetworkPlayer _target, params object[] _args)
		{
			if (_target == Network.player)
			{
				this.Invoke(_name, _args, Network.player);
				return;
			}
			Network.Deliver(_target, _name, _args);
		}

		/// <summary>Runs the RPC on the scripts of this view's game object; a last NetworkMessageInfo parameter gets the sender.</summary>
		internal void Invoke(string _name, object[] _args, NetworkPlayer _sender)
		{
			foreach (Component c in this.gameObject.components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethod(_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null)
				{
					continue;
				}
				object[] args = _args;
				if (m.GetParameters().Length == _args.Length + 1)
				{
					args = new object[_args.Length + 1];
					_args.CopyTo(args, 0);
					args[_args.Length] = new NetworkMessageInfo { sender = _sender };
				}
				m.Invoke(c, args);
			}
		}
	}
}
