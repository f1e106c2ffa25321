/*
 * Checks how resource accessors build resource names and handle missing texts. Each check
 * registers a stub provider in the static resource context and restores the previous one
 * afterward. The stub either echoes the type and name it is asked for or answers only one name, so
 * the assertions show which resource type and key the accessor chose and how it treats a null.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Applications.Resources;
using Xunit;

namespace CymeVik.Tests.WebUI
{
    public class ResourceAndImageTests
    {
        // A provider whose texts come from the given function; the site's provider formats them the same way
        private sealed class Texts : IResourceProvider
        {
            /// <summary>
            /// Receives the resource type, name and parameters; only GetText goes through it, and
            /// every other member throws NotSupportedException, so a call to any of them fails the
            /// test.
            /// </summary>
            private readonly Func<ResourceType, string, object[], string> _text;
            public Texts(Func<ResourceType, string, object[], string> text) { _text = text; }
            public string GetText(ResourceType type, string resourceName, params object[] p) => _text(type, resourceName, p);
            public IDictionary<TKey, string> GetList<TKey>(ResourceType type, string listId) => throw new NotSupportedException();
            public string GetListItemText(ResourceType type, string resourceName, string value) => throw new NotSupportedException();
            public string GetListItemText(ResourceType type, string resourceName, int value) => throw new NotSupportedException();
            public string GetConfirmation(ResourceType type, string resourceName, params object[] p) => throw new NotSupportedException();
            public string GetDescription(ResourceType type, string resourceName, params object[] p) => throw new NotSupportedException();
            public string GetErrorMessage(ResourceType type, string errorMessageId, params object[] p) => throw new NotSupportedException();
            public string GetImage(ResourceType type, string resourceName, ImageResolution resolution, params object[] p) => throw new NotSupportedException();
            public string GetIcon(ResourceType type, string resourceName, ImageResolution resolution, params object[] p) => throw new NotSupportedException();
            public string GetToolTip(ResourceType type, string resourceName, params object[] p) => throw new NotSupportedException();
            public string GetUrl(ResourceType type, string resourceName, params object[] p) => throw new NotSupportedException();
        }

        /// <summary>
        /// Returns what the accessor for classKey asks for when reading Save; the stub answers with
        /// type.name, so the result names the chosen type and key.
        /// </summary>
        private static string TextOf(string classKey)
        {
            var previous = ResourceContext.ResourceProvider;
            ResourceContext.RegisterResourceProvider(new Texts((type, name, p) => type + "." + name));
            try
            {
                // The key Save reaches the provider as Save__Text, as the assertions below show.
                return new ResourceAccessor(classKey).GetText("Save");
            }
            finally
            {
                // Restoring in finally keeps a failed assertion from leaving the stub registered
                // for later tests, since the provider is static.
                ResourceContext.RegisterResourceProvider(previous);
            }
        }

        [Fact]
        public void TheScriptControlsAndToolbarButtonsKeysReadTheirOwnSets()
        {
            // The class key ScriptControls maps to the Images type and ToolbarButtons maps to
            // ToolbarButton.
            Assert.Equal("Images.Save__Text", TextOf("ScriptControls"));
            Assert.Equal("ToolbarButton.Save__Text", TextOf("ToolbarButtons"));
        }

        [Fact]
        public void APageTextGetsItsParametersAndAMissingOneIsMarkedUnlessEmptyIsAllowed()
        {
            var previous = ResourceContext.ResourceProvider;
            // Only Delete__ToolTip has a text, and every other name yields null. With no
            // parameters the raw pattern Delete {0} comes back; otherwise the parameters are
            // formatted into it.
            ResourceContext.RegisterResourceProvider(new Texts((type, name, p) =>
                name != "Delete__ToolTip" ? null : p.Length == 0 ? "Delete {0}" : string.Format("Delete {0}", p)));
            try
            {
                // Visit 1 is passed as the parameter and formatted into Delete {0}, giving Delete
                // Visit 1.
                Assert.Equal("Delete Visit 1", ResourceAccessors.Page.GetToolTip("Delete", false, "Visit 1"));
                // Save has no text, so with empty not allowed the accessor returns a marker that
                // contains the full key Page.Save__Text.
                Assert.Equal("RESOURCE NOT DEFINED: Page.Save__Text", ResourceAccessors.Page.GetText("Save"));
                // Passing true allows empty, so the missing text comes back as null.
                Assert.Null(ResourceAccessors.Page.GetText("Save", true));
            }
            finally
            {
                ResourceContext.RegisterResourceProvider(previous);
            }
        }
    }
}
