// Stand-in for the MadLevelManager plug-in: the level configuration, loading a level by name with its
// arguments, and the profile that keeps which levels are completed. The configuration is the game's own
// levels.csv, copied beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace MadLevelManager
{
    public static class MadLevel
    {
        public enum Type
        {
            Level,
            Other
        }

        public static string arguments, currentLevelName, currentGroupName;
        public static MadLevelConfiguration activeConfiguration = MadLevelConfiguration.Read(Path.Combine(AppContext.BaseDirectory, "levels.csv"));

        // No extensions are configured.
        public static bool hasExtension
        {
            get { return false; }
        }

        public static bool CanContinue()
        {
            return false;
        }

        public static void Continue()
        {
        }

        public static void LoadLevelByName(string levelName)
        {
            MadLevelConfiguration.Level level = activeConfiguration.FindLevelByName(levelName);
            currentLevelName = level.name;
            currentGroupName = activeConfiguration.groups[level.groupId].name;
            arguments = level.arguments;
            SceneManager.LoadScene(level.sceneName);
        }

        public static bool HasNextInGroup(Type levelType)
        {
            return NextInGroup(levelType) != null;
        }

        public static void LoadNextInGroup(Type levelType)
        {
            LoadLevelByName(NextInGroup(levelType).name);
        }

        static MadLevelConfiguration.Level NextInGroup(Type levelType)
        {
            MadLevelConfiguration.Level current = activeConfiguration.FindLevelByName(currentLevelName);
            return activeConfiguration.levels.Where(l => l.groupId == current.groupId && l.type == levelType && l.order > current.order).OrderBy(l => l.order).FirstOrDefault();
        }
    }

    public class MadLevelConfiguration
    {
        public class Group
        {
            public int id;
            public string name;
        }

        public class Level
        {
            public string name, sceneName, arguments;
            public MadLevel.Type type;
            public int order, groupId;
        }

        public readonly List<Group> groups = new List<Group>();
        public readonly List<Level> levels = new List<Level>();

        public Level FindLevelByName(string levelName)
        {
            return levels.FirstOrDefault(l => l.name == levelName);
        }

        public Group FindGroupByName(string groupName)
        {
            return groups.FirstOrDefault(g => g.name == groupName);
        }

        // One level a line, in order: group,name,type,scene,arguments. The first line names the columns.
        public static MadLevelConfiguration Read(string path)
        {
            MadLevelConfiguration configuration = new MadLevelConfiguration();
            foreach (string line in File.ReadLines(path).Skip(1))
            {
                string[] cell = line.Split(',');
                Group group = configuration.FindGroupByName(cell[0]);
                if (group == null)
                {
                    group = new Group { id = configuration.groups.Count, name = cell[0] };
                    configuration.groups.Add(group);
                }
                configuration.levels.Add(new Level { groupId = group.id, name = cell[1], type = Enum.Parse<MadLevel.Type>(cell[2]), sceneName = cell[3], arguments = cell[4], order = configuration.levels.Count });
            }
            return configuration;
        }
    }

    public static class MadLevelProfile
    {
        /// <summary>
        /// Completion is kept in memory for this run only, whereas the plug-in's profile is saved
        /// between runs.
        /// </summary>
        static readonly Dictionary<string, bool> completed = new Dictionary<string, bool>();

        public static void SetCompleted(string levelName, bool value)
        {
            completed[levelName] = value;
        }

        public static bool IsCompleted(string levelName)
        {
            bool value;
            return completed.TryGetValue(levelName, out value) && value;
        }
    }
}
