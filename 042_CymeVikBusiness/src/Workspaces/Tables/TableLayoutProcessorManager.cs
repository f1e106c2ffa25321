/*
 * Maps each TableLayoutType to a GenericHtmlTableGenerator built once in the static constructor.
 * Lookups hand back that shared instance as an ITableLayoutProcessor.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Business.Workspaces.Tables.Processors;
using System.Linq;

namespace CymeVik.Business.Workspaces.Tables {
  public static class TableLayoutProcessorManager {
    private static readonly IDictionary<TableLayoutType, GenericHtmlTableGenerator>
      _layoutProcessors;

    static TableLayoutProcessorManager() {

      // This empty dictionary is replaced by the one built on the final line of the constructor.
      _layoutProcessors = new Dictionary<TableLayoutType, GenericHtmlTableGenerator>();

      IList<GenericHtmlTableGenerator> generators = new List<GenericHtmlTableGenerator>();
      generators.Add(new GenericHtmlTableGenerator("AmaApaCommon AmaLayout",
                                                   TableLayoutType.AmaLayout));
      generators.Add(new GenericHtmlTableGenerator("AmaApaCommon ApaLayout",
                                                   TableLayoutType.ApaLayout));
      generators.Add(new GenericHtmlTableGenerator("BasicLayout",
                                                   TableLayoutType.BasicLayout));
      generators.Add(new GenericHtmlTableGenerator("DefaultLayout",
                                                   TableLayoutType.DefaultLayout));

      // Keys by each generator's own layout type. A duplicate type would make ToDictionary throw,
      // which fails type initialization.
      _layoutProcessors = generators.ToDictionary(p => p.TableLayoutType);
    }

    public static ITableLayoutProcessor GetTableLayoutProcessor(TableLayoutType tableLayoutType) {
      // The indexer throws KeyNotFoundException for a type not registered above. Every call for a
      // given type returns the same instance.
      var processor = _layoutProcessors[tableLayoutType];
      return processor;
    }
  }
}
