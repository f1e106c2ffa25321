/*
 * Keeps one shared table generator per layout type, all built once in the static constructor and
 * keyed by their own TableLayoutType. Every lookup for a type returns that same instance.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Workspaces.Tables.Processors;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Workspaces.Tables
{
    public static class TableLayoutProcessorManager
    {
        private static readonly IDictionary<TableLayoutType, GenericHtmlTableGenerator> _layoutProcessors;

        static TableLayoutProcessorManager()
        {
            _layoutProcessors = new Dictionary<TableLayoutType, GenericHtmlTableGenerator>();
            var layoutProcessors = new List<GenericHtmlTableGenerator>
            {
                new GenericHtmlTableGenerator("AmaApaCommon AmaLayout", TableLayoutType.AMA),
                new GenericHtmlTableGenerator("AmaApaCommon ApaLayout", TableLayoutType.APA),
                new GenericHtmlTableGenerator("BasicLayout", TableLayoutType.Basic),
                new GenericHtmlTableGenerator("DefaultLayout", TableLayoutType.Default)
            };
            // ToDictionary throws if two generators report the same layout type.
            _layoutProcessors = layoutProcessors.ToDictionary(p => p.TableLayoutType);
        }

        public static ITableLayoutProcessor GetTableLayoutProcessor(TableLayoutType tableLayoutType)
        {
            // A layout type with no registered generator makes the indexer throw
            // KeyNotFoundException.
            return _layoutProcessors[tableLayoutType];
        }
    }
}
