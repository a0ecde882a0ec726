/*
 * Builds a registry of flow-item definitions by scanning every non-dynamic loaded assembly. Each
 * class implementing IDesignableObject contributes the value of its own public static
 * DESIGNABLE_OBJECT_DEFINITION field. Each concrete IRevisionedDesignableObjectDefinition class
 * with a parameterless constructor is instantiated, unless an instance of that exact class is
 * already registered. The sub-definitions that each revisioned definition offers are then added as
 * well. Lookups by id and by category read the list under the same lock, and they find nothing
 * until LoadDesignableObjects has run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>
    /// Finds the kinds of flow items that the loaded designer modules define: the static DESIGNABLE_OBJECT_DEFINITION of
    /// each designable-object class, and one instance of each other concrete flow-item definition class.
    /// </summary>
    public class DesignableObjectService : IDesignableObjectService
    {
        /// <summary>
        /// This list also serves as the lock object; Add keeps it free of nulls and of references
        /// already present.
        /// </summary>
        private readonly List<IDesignableObjectDefinition> _definitions = new List<IDesignableObjectDefinition>();

        public void LoadDesignableObjects()
        {
            lock (_definitions)
            {
                // Clearing first makes each call a full reload rather than an addition to the
                // earlier result.
                _definitions.Clear();
                List<Type> definitionTypes = new List<Type>();
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (assembly.IsDynamic)
                    {
                        continue;
                    }
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        // When some types of an assembly cannot be loaded, the types that did load
                        // are still scanned.
                        types = Array.FindAll(ex.Types, t => t != null);
                    }
                    foreach (Type type in types)
                    {
                        if (typeof(IDesignableObject).IsAssignableFrom(type) && !type.ContainsGenericParameters)
                        {
                            // DeclaredOnly means a subclass without its own field contributes
                            // nothing, instead of repeating its base class's definition.
                            FieldInfo field = type.GetField("DESIGNABLE_OBJECT_DEFINITION", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                            IDesignableObjectDefinition definition = field != null ? field.GetValue(null) as IDesignableObjectDefinition : null;
                            Add(definition);
                        }
                        else if (typeof(IRevisionedDesignableObjectDefinition).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                                 && !type.ContainsGenericParameters && type.GetConstructor(Type.EmptyTypes) != null)
                        {
                            // Instantiation waits until all assemblies are scanned, so a
                            // definition already supplied through a static field is not created a
                            // second time.
                            definitionTypes.Add(type);
                        }
                    }
                }
                foreach (Type type in definitionTypes)
                {
                    // The comparison is by exact runtime type, so a subclass of a registered
                    // definition class still gets its own instance.
                    if (_definitions.Find(d => d.GetType() == type) == null)
                    {
                        Add((IDesignableObjectDefinition)Activator.CreateInstance(type));
                    }
                }
                // Iterates over a copy because Add grows _definitions; sub-definitions added here
                // are not themselves expanded further.
                foreach (IDesignableObjectDefinition definition in _definitions.ToArray())
                {
                    IRevisionedDesignableObjectDefinition revisioned = definition as IRevisionedDesignableObjectDefinition;
                    if (revisioned != null)
                    {
                        foreach (IDesignableObjectDefinition sub in revisioned.NewableSubDesignableObjectDefinitions)
                        {
                            Add(sub);
                        }
                    }
                }
            }
        }

        private void Add(IDesignableObjectDefinition definition)
        {
            if (definition != null && !_definitions.Contains(definition))
            {
                _definitions.Add(definition);
            }
        }

        public IDesignableObjectDefinition GetDefinitionById(string id)
        {
            lock (_definitions)
            {
                // Returns the first definition with an equal id, or null when none matches.
                return _definitions.Find(d => d.Id == id);
            }
        }

        public IRevisionedDesignableObjectDefinition GetRevisionedDefinitionById(string id)
        {
            // Returns null both when the id is unknown and when its definition is not revisioned.
            return GetDefinitionById(id) as IRevisionedDesignableObjectDefinition;
        }

        public ReadOnlyCollection<IRevisionedDesignableObjectDefinition> GetRevisionedDefinitionByCategory(DesignableObjectCategories categories)
        {
            List<IRevisionedDesignableObjectDefinition> found = new List<IRevisionedDesignableObjectDefinition>();
            lock (_definitions)
            {
                foreach (IDesignableObjectDefinition definition in _definitions)
                {
                    IRevisionedDesignableObjectDefinition revisioned = definition as IRevisionedDesignableObjectDefinition;
                    // A definition matches when it shares any requested category flag, e.g. asking
                    // for two categories returns definitions in either one.
                    if (revisioned != null && (revisioned.Categories & categories) != 0)
                    {
                        found.Add(revisioned);
                    }
                }
            }
            // Sorting happens outside the lock because found is a private copy; List.Sort is not
            // stable, so entries with equal SortOrder may come back in any order.
            found.Sort((a, b) => a.SortOrder.CompareTo(b.SortOrder));
            return found.AsReadOnly();
        }
    }
}
