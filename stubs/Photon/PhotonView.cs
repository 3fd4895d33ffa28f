// Stand-in for Photon PUN's PhotonView: offline, an RPC meant for the local client runs at once on this object (see README).
using System;
using System.Collections.Generic;
using System.Reflection;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public partial class PhotonView : MonoBehaviour
    {
        /// <summary>
        /// The view id a view placed in a scene starts with.
        /// </summary>
        public int sceneViewId;

        [SerializeField] int viewIdField;

        public int ViewID
        {
            get { return viewIdField; }
            set { viewIdField = value; }
        }

        /// <summary>
        /// The player who made the object; set by the game's PhotonNetwork when it instantiates.
        /// </summary>
        public Player Owner;

        /// <summary>
        /// Offline the local client owns every object and is the master client.
        /// </summary>
        public bool IsMine
        {
            get { return true; }
        }

        protected internal void Awake()
        {
            if (viewIdField == 0 && sceneViewId != 0)
            {
                viewIdField = sceneViewId;
            }
        }

        public static PhotonView Get(Component component)
        {
            return component.GetComponent<PhotonView>();
        }

        /// <summary>
        /// Offline there are no other clients: targets that include the local client (All, MasterClient, the
        /// buffered and via-server ones) run the method here and now; Others reaches nobody.
        /// </summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            if (target == RpcTarget.Others || target == RpcTarget.OthersBuffered)
            {
                return;
            }
            ExecuteRpc(methodName, parameters, null);
        }

        /// <summary>
        /// Offline only the local player can be reached.
        /// </summary>
        public void RPC(string methodName, Player targetPlayer, params object[] parameters)
        {
            if (targetPlayer == null || !targetPlayer.IsLocal)
            {
                return;
            }
            ExecuteRpc(methodName, parameters, targetPlayer);
        }

        void ExecuteRpc(string methodName, object[] parameters, Player sender)
        {
            if (parameters == null)
            {
                parameters = new object[] { null };
            }
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                if (behaviour == null)
                {
                    continue;
                }
                for (Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true))
                        {
                            continue;
                        }
                        object[] arguments = MatchArguments(method, parameters, sender);
                        if (arguments != null)
                        {
                            method.Invoke(behaviour, arguments);
                            return;
                        }
                    }
                }
            }
            Debug.LogError("PhotonView with ID " + ViewID + " has no RPC method '" + methodName + "' that takes these arguments.");
        }

        object[] MatchArguments(MethodInfo method, object[] parameters, Player sender)
        {
            ParameterInfo[] declared = method.GetParameters();
            bool takesInfo = declared.Length > 0 && declared[declared.Length - 1].ParameterType == typeof(PhotonMessageInfo);
            int count = takesInfo ? declared.Length - 1 : declared.Length;
            if (count != parameters.Length)
            {
                return null;
            }
            object[] arguments = new object[declared.Length];
            for (int i = 0; i < count; i++)
            {
                object value = parameters[i];
                Type wanted = declared[i].ParameterType;
                if (value != null && wanted.IsEnum && value.GetType() == Enum.GetUnderlyingType(wanted))
                {
                    // An enum travels as its number.
                    value = Enum.ToObject(wanted, value);
                }
                if (value == null ? wanted.IsValueType : !wanted.IsInstanceOfType(value))
                {
                    return null;
                }
                arguments[i] = value;
            }
            if (takesInfo)
            {
                arguments[count] = new PhotonMessageInfo(sender != null ? sender : Owner, 0, this);
            }
            return arguments;
        }
    }
}
