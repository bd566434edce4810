/*
 * Holds process-wide string settings in a static Hashtable. restore() clears the table and then
 * sets only "abortOnFailure" to "true"; get returns null for a missing key.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace TestEnvironment
{
    public class GlobalVariables
    {
        private static Hashtable map;

        static GlobalVariables()
        {
            map = new Hashtable();
            restore();
        }

        public static void restore()
        {
            map = new Hashtable();
            set("abortOnFailure", "true");
        }

        public static String get(String key)
        {
            return (String)map[key];
        }

        public static void set(String key, String value)
        {
            // Hashtable.Add throws on a duplicate key, so any old entry is removed first and set
            // acts as overwrite.
            remove(key);
            map.Add(key,value);
        }

        public static void remove(String key)
        {
            if (map.ContainsKey(key))
            {
                map.Remove(key);
            }
        }

        /// <summary>
        /// Gibt die aktuelle Node-Id zurück.
        /// </summary>
        /// <returns>NodeID</returns>
        public static int getNodeId()
        {
            // Convert.ToInt32 returns 0 for a null string, so an unset "nodeId" yields 0.
            return Convert.ToInt32(get("nodeId"));
        }
    }
}
