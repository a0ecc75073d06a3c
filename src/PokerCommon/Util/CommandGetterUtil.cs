/*
 * Uses reflection to find, in the assembly that holds CommandGetterUtil, every type that
 * implements IGameLogicCommand or IGameLogicMediator and whose namespace contains a given string,
 * and creates one instance of each. Types with no namespace are skipped.
 */
using PokerCommon.MsgIntercept.Interface;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PokerCommon.Util
{
    public class CommandGetterUtil
    {
        public static List<IGameLogicCommand> GetCommand(string strClassNameSpace)
        {
            List<IGameLogicCommand> list = new List<IGameLogicCommand>();
            Type type = typeof(CommandGetterUtil);
            Assembly assembly = type.Assembly;
            Type[] types = assembly.GetTypes();
            foreach (Type t in types)
            {
                if (t.Namespace == null)
                {
                    continue;
                }
                // The interface is matched by its full name through GetInterface.
                if (t.GetInterface(typeof(IGameLogicCommand).FullName) == null)
                {
                    continue;
                }
                // Matching is by substring, so a filter such as "Game.A" also matches types in
                // "Game.AB".
                if (!t.Namespace.Contains(strClassNameSpace))
                {
                    continue;
                }
                // Each matching type needs a public parameterless constructor; otherwise
                // CreateInstance throws and the whole call fails.
                list.Add((IGameLogicCommand)Activator.CreateInstance(t));
            }
            return list;
        }
        /// <summary>
        /// Uses the same filtering as GetCommand, but for IGameLogicMediator.
        /// </summary>
        public static List<IGameLogicMediator> GetMediator(string strClassNameSpace)
        {
            List<IGameLogicMediator> list = new List<IGameLogicMediator>();
            Type type = typeof(CommandGetterUtil);
            Assembly assembly = type.Assembly;
            Type[] types = assembly.GetTypes();
            foreach (Type t in types)
            {
                if (t.Namespace == null)
                {
                    continue;
                }
                if (t.GetInterface(typeof(IGameLogicMediator).FullName) == null)
                {
                    continue;
                }
                if (!t.Namespace.Contains(strClassNameSpace))
                {
                    continue;
                }
                list.Add((IGameLogicMediator)Activator.CreateInstance(t));
            }
            return list;
        }
    }
}
