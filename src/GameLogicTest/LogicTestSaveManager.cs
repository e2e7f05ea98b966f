/*
 * Saves and loads the logic-test team list and the chosen user and opponent team IDs as UTF-8 JSON
 * files, in folders that sit beside the project's Assets folder. Write and Read are generic JsonFx
 * helpers, and every team method goes through them. The team methods read and replace the static
 * fields LogicTestStateManager.m_SaveData and m_TeamSetting, so a load overwrites whatever is in
 * memory. TeamDataSave appends one team and rewrites the whole file, while EasyTeamSave rewrites
 * the file from the list as it stands.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;

namespace GameLogicTest
{
    public class LogicTestSaveManager
    {
        /// <summary>
        /// 保存用ファイル名を設定
        /// </summary>
        private static readonly string SAVE_TEAMDATA_FILENAME		="team.sav";

        /// <summary>
        /// Holds the user and opponent team selection, stored under the Setting folder rather than
        /// the TeamData folder.
        /// </summary>
        private static readonly string SAVE_TEAMSET_FILENAME		="TeamSetting.sav";

        public static string GetTeamIDSettingPath()
        {
            string path =  Application.dataPath;
            // Application.dataPath points at the Assets folder, so cutting at the last '/' gives
            // its parent. For example, "/proj/Assets" becomes "/proj", and the result is
            // "/proj/LogicTest/Save/Setting/".
            path = path.Substring( 0, path.LastIndexOf('/') );
            path += "/LogicTest/Save/Setting/";
            return path;
        }

        public static string GetTeamDataPath()
        {
            string path = Application.dataPath;
            path = path.Substring( 0, path.LastIndexOf('/') );
            // The trailing '/' is required because Write and Read append the file name to this
            // string directly.
            path += "/LogicTest/Save/TeamData/";
            return path;
        }

        public static void Write<T>( T data, string _path, string _fileName ) where T : class
        {
            // Directory.CreateDirectory also creates any missing parent folders, so a first save
            // works on a fresh project.
            if( !Directory.Exists(_path) )
            {
                Directory.CreateDirectory(_path);
            }

            _path += _fileName;
            string saveJson = JsonWriter.Serialize( data );
            // WriteAllText replaces any existing file, so each save stores the complete object and
            // never merges with earlier contents.
            File.WriteAllText( _path, saveJson, System.Text.Encoding.UTF8 );
        }

        public static T Read<T>( string _path, string _fileName ) where T : class
        {
            // A missing folder gives null, which TeamDataRead and TeamIdSettingRead report as
            // false.
            if( !Directory.Exists( _path ) )
            {
                Debug.Log( " ディレクトリなし "  + _path );
                return null;
            }
            
            _path += _fileName;
            var loadJson = File.ReadAllText( _path, System.Text.Encoding.UTF8 );
            return JsonReader.Deserialize<T>( loadJson );
        }

        /// <summary>
        /// チーム保存、簡易型
        /// </summary>
        public static void EasyTeamSave()
        {
            Write( LogicTestStateManager.m_SaveData, GetTeamDataPath(), SAVE_TEAMDATA_FILENAME );
        }

        /// <summary>
        /// Ignores a team with no players. The new team's id is the list's current count, so ids
        /// follow list positions while teams are only appended. For example, with 3 saved teams the
        /// new one gets id 3.
        /// </summary>
        public static void TeamDataSave( string _name, int _tacticsId, LogicTestTeamData _team )
        {
            if( _team.players.Count == 0 )
            {
                Debug.Log( "選手データなし" );
                return;
            }

            if( LogicTestStateManager.m_SaveData == null )
            {
                LogicTestStateManager.m_SaveData = new LogicTestSaveTeamData();
                LogicTestStateManager.m_SaveData.m_Teams = new List<LogicTestTeamData>();
            }

            LogicTestTeamData _saveTeam = new LogicTestTeamData();
            _saveTeam.name = _name;
            _saveTeam.id = LogicTestStateManager.m_SaveData.m_Teams.Count;
            // _team.team becomes _saveTeam.team below, so the caller's object is stamped with the
            // id and tactics as well.
            _team.team.team_no = _saveTeam.id;
            _team.team.tactics_id = _tacticsId;
            _saveTeam.team = new Network.UserTeamData();
            _saveTeam.team = _team.team;
            _saveTeam.players = new List<Network.UserPlayerData>();
            // The list reference is shared, not copied, so later changes to _team.players also
            // change the saved team.
            _saveTeam.players = _team.players;
            LogicTestStateManager.m_SaveData.m_Teams.Add( _saveTeam );
            Write( LogicTestStateManager.m_SaveData, GetTeamDataPath(), SAVE_TEAMDATA_FILENAME );
            Debug.Log( "<color=lime>チームデータ保存完了</color>" );
        }

        public static bool TeamDataRead()
        {
            // Assigns even a null result, which clears any team list already in memory.
            LogicTestStateManager.m_SaveData = Read<LogicTestSaveTeamData>( GetTeamDataPath(), SAVE_TEAMDATA_FILENAME );

            if( LogicTestStateManager.m_SaveData == null )
            {
                return false;
            }

            Debug.Log( "<color=lime>チームデータ読み込み完了</color>" );

            return true;
        }

        public static void TeamIdSettingSave()
        {
            // With no loaded setting, both sides default to team id 0.
            if( LogicTestStateManager.m_TeamSetting == null )
            {
                LogicTestStateManager.m_TeamSetting = new TeamSettingData();
                LogicTestStateManager.m_TeamSetting.userTeamId = 0;
                LogicTestStateManager.m_TeamSetting.oppTeamId = 0;
            }
            Write( LogicTestStateManager.m_TeamSetting, GetTeamIDSettingPath(), SAVE_TEAMSET_FILENAME );
            Debug.Log( " チームID設定データ保存完了 " );
        }

        public static bool TeamIdSettingRead()
        {
            LogicTestStateManager.m_TeamSetting = Read<TeamSettingData>( GetTeamIDSettingPath(), SAVE_TEAMSET_FILENAME );

            if( LogicTestStateManager.m_TeamSetting == null )
            {
                return false;
            }

            Debug.Log( " チームID設定データ読み込み完了 " );

            return true;
        }
	}
}
