using System.Collections.Generic;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Base.UI
{
    /// <summary>
    /// The toolbox of a designer tab: the kinds of sub-object the flow item's definition lets the user make that the
    /// context object holds a list for.
    /// </summary>
    public class DesignableServiceToolbox : DesignableObjectToolbox
    {
        public DesignableObjectCategories Categories { get; private set; }

        public void SetObjectContext(DesignableObjectCategories categories, IDesignableObject context)
        {
            Categories = categories;
            List<IDesignableObjectDefinition> kinds = new List<IDesignableObjectDefinition>();
            IProvideDesignableObjectListContainers holder = context as IProvideDesignableObjectListContainers;
            IRevisionedDesignableObject top = context != null ? context.TopParent : null;
            IRevisionedDesignableObjectDefinition topDefinition = top != null ? top.Definition as IRevisionedDesignableObjectDefinition : null;
            if (holder != null && topDefinition != null)
            {
                foreach (IDesignableObjectDefinition definition in topDefinition.NewableSubDesignableObjectDefinitions)
                {
                    if (holder.GetObjectListForContainer(definition) != null)
                    {
                        kinds.Add(definition);
                    }
                }
            }
            SetItems(context, kinds);
        }
    }
}
