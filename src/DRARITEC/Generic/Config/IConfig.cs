/*
 * Contracts for configuration built from string tables. A config finds tables by type, or by type
 * and name, and loads and validates them all. Each table takes a jagged string array, validates
 * and processes it, and reads cells as int, float or string.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DRARITEC.Generic.Config
{
  public interface IConfig
  {
    T GetTable<T>() where T: class, IConfigTable;
    T GetTable<T>(string name) where T: class, INamedConfigTable;
    void LoadAll();
    bool ValidateAll(Action<string> errorHandler);
    /// <summary>
    /// The new() constraint requires a public parameterless constructor, so the table can be
    /// created before its data is read from reader.
    /// </summary>
    T LoadTable<T>(StreamReader reader) where T: class, IConfigTable, new();
  }

  public interface IConfigTable
  {
    event Action<IConfigTable, int, int, string> ValidationFailed;

    string Type { get; }
    string ReadableName { get; }
    IEnumerable<string[]> Rows { get; }
    string[] Header { get; }
    IEnumerable<string> SourceFiles { get; }

    void LoadData(string[][] stringTable, IEnumerable<string> sourceFiles);
    void LoadData(string[][] stringTable);
    bool Validate();
    void Process();
    void DropData();
    int GetInt(int row, int column);
    float GetFloat(int row, int column);
    string GetString(int row, int column);
    bool CheckCell(int row, int column);
  }

  public interface IConfigurable
  {
    void Configure(params IConfigTable[] configTables);
  }

  public interface INamedConfigTable: IConfigTable
  {
    string Name { get; }
  }
}
