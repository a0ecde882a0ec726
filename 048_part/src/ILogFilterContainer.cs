using System.Collections.Generic;

/// <summary>
/// A filter made of sub-filters (LogFilterOperatorAnd, LogFilterOperatorOr), with a label for display.
/// </summary>
public interface ILogFilterContainer {
  void get_sub_operations(IList<ILogFilter> subOperations);
  void set_sub_operations(IList<ILogFilter> subOperations);
  void clear();
  uint size();
  string label { get; set; }
  bool is_enabled();
  void set_enabled(bool enabled);
  string to_xml();
}
