/*
 * Holds the member Id and designable object Id of a view. The values are stored in fields until a
 * controller is present, and after that they are read from the controller. Once a controller is
 * set, both setters throw, and each getter throws if the controller's matching object is null.
 * Every exception is traced through TraceTopics.Workspace before it is thrown.
 */
using System;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    [DoXmlName("View")]
    [DoXmlAttribute("MemberId", "memberId")]
    [DoXmlAttribute("DesignableObjectId", "designableObjectId")]
    internal class WorkspaceView
    {
        /// <summary>
        /// While this is null, the Id properties read and write their own fields. Once it is set,
        /// those fields are no longer read.
        /// </summary>
        private DesignerControllerBase _Controller;
        private string _MemberId;
        private string _DesignableObjectId;

        public DesignerControllerBase Controller
        {
            get { return _Controller; }
            // The setter is private, so the controller can only be assigned from within this
            // class.
            private set { _Controller = value; }
        }
        
        public string MemberId
        {
            get
            {
                // With a controller present, the Id comes from its workspace member, and the
                // stored _MemberId is not used.
                if (_Controller != null)
                {
                    if (_Controller.WorkspaceMember != null)
                    {
                        return _Controller.WorkspaceMember.Id;
                    }
                    else
                    {
                        Exception ex = new InvalidOperationException("The workspace member of the controller was null.");
                        TraceTopics.Workspace.exception(ex);
                        throw ex;
                    }
                }
                else
                {
                    return _MemberId;
                }
            }
            set
            {
                // Changing the Id after the controller exists would disagree with the controller's
                // member, so it is rejected.
                if (_Controller != null)
                {
                    Exception ex = new InvalidOperationException("The member Id of the view cannot be changed after the controller has been initialized.");
                    TraceTopics.Workspace.exception(ex);
                    throw ex;
                }

                _MemberId = value;
            }
        }
        
        public string DesignableObjectId
        {
            
            get
            {
                // Follows the same rule as MemberId, but reads the Id from the controller's
                // designable object.
                if (_Controller != null)
                {
                    if (_Controller.DesignableObject != null)
                    {
                        return _Controller.DesignableObject.Id;
                    }
                    else
                    {
                        Exception ex = new InvalidOperationException("The designable object of the controller was null.");
                        TraceTopics.Workspace.exception(ex);
                        throw ex;
                    }
                }
                else
                {
                    return _DesignableObjectId;
                }
            }
            set
            {
                // Once a controller is set, the Id is fixed, as in the MemberId setter.
                if (_Controller != null)
                {
                    Exception ex = new InvalidOperationException("The designable object Id of the view cannot be changed after the controller has been initialized.");
                    TraceTopics.Workspace.exception(ex);
                    throw ex;
                }

                _DesignableObjectId = value;
            }
        }
    }
}
