using System;

namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>An add-in the client finds in its AddIns folder and loads at start-up.</summary>
    public interface IAddIn
    {
        void Load(IServiceProvider serviceProvider);
        void Unload();
    }
}
