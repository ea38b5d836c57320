/*
 * Gives access to configuration questions held in typed data tables. Each question has an integer
 * ID and a decimal value, and it can be set, reverted, enabled or hidden. The whole set can be
 * initialized, loaded, checked by rules and sent. Alongside these sit change-tracking members and
 * an event that delivers the configuration data.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;

namespace Melremex.TTU.Data.UC400.Config
{

  /// <summary>
  /// Handlers receive the file configuration text, the TGP list text and a string-to-string
  /// settings map.
  /// </summary>
  public delegate void ShowConfiguratorData(
      string a_strFileConfig,
    string a_tgpList,
    Dictionary<string, string> m_ConfigSettings);
 
  /// <summary>
  /// Return the values of the questions
  /// </summary>
  public interface IConfigQuestions
  {
    /// <summary>
    /// Answers are returned as decimal, so numeric and enumerated questions share one value type.
    /// </summary>
    decimal GetQuestionValue(int a_iQuestionID);
  }

  /// <summary>
  /// This interface provides access to the configuration questions.
  /// </summary>
  public interface IConfigQuestionRepository : IConfigQuestions
  {
    // Data properties
    ConfigData.ConfigQuestionsDataTable QuestionTable { get; }
    ConfigData.ConfigEnumerationsDataTable EnumTable { get; }
    ConfigData.ConfigEnumerationsDataTable EnumDisableTable { get; }
    ConfigData ConfigData { get; }

    // Status properties
    bool OptionsChanged { get; }   

    // Equipment Configuration Type
    UC400_Configurator_Type ConfiguratorType { get; }

    // Equipment Application Type
    UC400EquipmentAppType EquipmentAppType { get; set; }

    // Methods
    // Change the value of a question (Explicitly)
    void SetQuestionValue(int a_iQuestionID, decimal a_iValue);
    void UpdateUserModifiedQuestions(int a_iQuestionID, decimal a_Value);

    bool ApplyRules();
    void RefreshAnswers();
    bool Initialize();
    bool SendConfiguration(BackgroundWorker a_backgroundWorker);
    event ShowConfiguratorData OnConfiguratorDataReady;
    void SaveState();
    void ClearState();
    bool LoadConfiguration();
    bool IsModified(int questionId);
    bool HasRevertValue(int questionId);
    decimal GetRevertedValue(int questionId);
    decimal GetQuestionDefaultValue(int questionId);
    /// <summary>
    /// Takes an enumeration map string together with the question ID and returns the reverted
    /// answer as text rather than as a number.
    /// </summary>
    string GetRevertedEnumValue(int questionId, string strEnumMap);
    string GetQuestionText(int a_iQuestionID);
    bool IsEnabled(int a_iQuestionID);
    bool IsVisible(int a_iQuestionID);
    string TgpFolderPath { get; }
    Dictionary<string, object> GetConfigSetting(int a_iQuestionID);
    void RefreshCachedData();
  }
}
