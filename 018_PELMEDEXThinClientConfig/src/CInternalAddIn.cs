/*
 * Registers the built-in settings pages with the settings manager in a fixed order: Alerting with
 * three subpages, Calls with three subpages, then Emails, IP Phone, Monitored Queues, Pages with
 * Quick Keys, General, Plugin and EFAQ. Each step loads a large and a small icon from embedded
 * resources, calls RegisterSettingPage and stores the returned SettingResult, and each later
 * section checks that result before it runs. A parent is registered before its subpages because
 * each subpage passes the parent's out handle. Some pages appear only when runtime conditions
 * hold: session manager version, Outlook integration, operator console, the Quick Keys setting or
 * an EFAQ install. KeepAlive runs between registrations and may pump pending window messages.
 * PluginLoader's first constructor creates this add-in and hands it to AddConfigAddIn, which skips
 * it unless internal registrations are wanted and reports any exception it throws in a message box
 * and a trace.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Config
{

   /// <summary>
   /// This is the addin (PlugIn) that is used by the settings manager to
   /// make the initial configuration pages populate in the settings screen.
   /// </summary>
   internal class CInternalAddIn : ConfigPlugIn
   {
      /// <summary>
      /// Set when the add-in is constructed, so the first KeepAlive call measures its 200 ms window
      /// from construction. KeepAlive then resets it on every call.
      /// </summary>
      private DateTime _lastKeepAlive = DateTime.Now;

      /// <summary>
      /// Config is the settings manager's registration interface. Each RegisterSettingPage call
      /// hands back an ISettingPage through its out parameter, and that handle is kept in one of
      /// the locals below so later subpages can name it as their parent. Nothing is returned. A
      /// failed registration shows up only as a non-success Result, which the later guards read, or
      /// as an exception, which leaves the method at once.
      /// </summary>
      public override void RegisterPages(ISettingConfiguration Config)
      {
         bool                 bSuccess = true;
         // Holds the outcome of the most recent registration. A failure skips every later
         // top-level section, but the Calls subpages behave differently, as noted below.
         SettingResult        Result   = SettingResult.SETTING_SUCCESS;
         // These handles are filled by RegisterSettingPage. Only AlertingPage, CallsPage and
         // PagesPage are read again, where they are passed as parents of subpages.
         ISettingPage         RingSoundsPage = null;
         ISettingPage         CallsPage = null;
         ISettingPage         FollowMePage = null;
         ISettingPage         CallCoveragePage = null;
         ISettingPage         PersonalPromptsPage = null;
         ISettingPage         EmailsPage = null;
         ISettingPage         IPPhonePage = null;
         ISettingPage         MonitoredQueuesPage = null;
         ISettingPage         PagesPage = null;
         ISettingPage         QuickKeysPage = null;
         ISettingPage         VoicePage = null;
         ISettingPage         AlertingPage = null;
         ISettingPage         GeneralPage = null;
         ISettingPage         PluginPage = null;
         ISettingPage         DesktopAlertsPage = null;
         ISettingPage         EFAQConfigPage = null;

         // Reassigned for each page. Each new Icon is passed to RegisterSettingPage, and the local
         // is then reused for the next page.
         System.Drawing.Icon  largeIcon;
         System.Drawing.Icon  smallIcon;

         // Figure which icon resources to use

         Assembly    myAssembly = Assembly.GetExecutingAssembly();


         //*****************************************************************
         // The Alerting Page 
         //*****************************************************************


            // Create the Main Alerting Page. This is the "container" for 
            // the other pages
            KeepAlive();
            // The Alerting page is created and registered without checking Result, because no
            // registration has run yet. Its handle becomes the parent of the three subpages that
            // follow.
            I3PageAlerting pageAlerting = 
                new I3PageAlerting();

            // The name must match the embedded resource's full manifest name exactly, including
            // the namespace and folder prefix. Otherwise GetManifestResourceStream returns null
            // and constructing the Icon from it fails.
            largeIcon = 
                new System.Drawing.Icon(
                    myAssembly.GetManifestResourceStream(
                        @"PELMEDEX.ThinClient.Config.res.AlertQ32.ico"));

            smallIcon = 
                new System.Drawing.Icon(
                    myAssembly.GetManifestResourceStream(
                        @"PELMEDEX.ThinClient.Config.res.AlertQ16.ico"));

            if(bSuccess)
            {
                // Null is passed as the parent here, whereas the three subpages below pass the
                // AlertingPage handle that this call writes through its out parameter.
                Result = 
                    Config.RegisterSettingPage(
                        out AlertingPage,
                        "I3", 
                        "ALERTING", 
                        Localization.LoadString("PAGE_ALERTING"), 
                        largeIcon, 
                        smallIcon,
                        null,
                        pageAlerting);
               // Runs after each registration so KeepAlive can decide whether to pump window
               // messages before the next page is built.
               KeepAlive();
            }

      //*****************************************************************
      // Pager / Voicemail / Fax Page [Subpage of Alerting]
      //*****************************************************************
          
            if (Result == SettingResult.SETTING_SUCCESS)
            {
                 if (Result == SettingResult.SETTING_SUCCESS)
                 {
                     // Create the Voicemail / fax  / pager Page
                     I3PageVoicemailFax pageVoicemailFax =
                         new I3PageVoicemailFax();

                     // The 32 and 16 resource variants supply the large and small icons, which
                     // RegisterSettingPage takes as separate arguments.
                     largeIcon =
                         new System.Drawing.Icon(
                             myAssembly.GetManifestResourceStream(
                                 @"PELMEDEX.ThinClient.Config.res.Paging32.ico"));

                     smallIcon =
                         new System.Drawing.Icon(
                             myAssembly.GetManifestResourceStream(
                                 @"PELMEDEX.ThinClient.Config.res.Paging16.ico"));

                     if (bSuccess)
                     {
                         // Passing AlertingPage as the parent nests this page under Alerting. The
                         // handle is usable only because the enclosing Result check requires the
                         // Alerting registration to have succeeded.
                         Result =
                             Config.RegisterSettingPage(
                                 out VoicePage,
                                 "I3",
                                 "VOICEMAILFAX",
                                 Localization.LoadString("PAGE_VOICEMAILFAX_PAGING"),
                                 largeIcon,
                                 smallIcon,
                                 AlertingPage,
                                 pageVoicemailFax);
                         KeepAlive();
                     }
                 }

            //*****************************************************************
            // Ring Sounds Page [Subpage of Alerting]
            //*****************************************************************
                 
                if (Result == SettingResult.SETTING_SUCCESS)
                {
                     // Create the Ring Sounds Page
                     I3PageRingSounds pageRingSounds =
                         new I3PageRingSounds();

                     largeIcon =
                         new System.Drawing.Icon(
                             myAssembly.GetManifestResourceStream(
                                 @"PELMEDEX.ThinClient.Config.res.Sounds32.ico"));

                     smallIcon =
                         new System.Drawing.Icon(
                             myAssembly.GetManifestResourceStream(
                                 @"PELMEDEX.ThinClient.Config.res.Sounds16.ico"));

                     if (bSuccess)
                     {
                         // This runs only if the Voicemail/Fax registration succeeded, because by
                         // now Result holds that page's outcome rather than Alerting's.
                         Result =
                             Config.RegisterSettingPage(
                                 out RingSoundsPage,
                                 "I3",
                                 "RINGSOUNDS",
                                 Localization.LoadString("PAGE_MY_INTERACTION_RING_SOUNDS"),
                                 largeIcon,
                                 smallIcon,
                                 AlertingPage,
                                 pageRingSounds);
                         KeepAlive();
                     }
                }

            //*****************************************************************
            // Desktop Alerts Page [Subpage of Alerting]
            //*****************************************************************

                if (Result == SettingResult.SETTING_SUCCESS)
                {
                    // Create the Desktop Alerts Page
                    I3PageDesktopAlerts pageDesktopAlerts =
                        new I3PageDesktopAlerts();

                    // Same pattern as Ring Sounds: the page is gated on the previous subpage's
                    // result and parented to AlertingPage.
                    largeIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.DesktopAlerts32.ico"));

                    smallIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.DesktopAlerts16.ico"));

                    if (bSuccess)
                    {
                        // After this call Result holds the Desktop Alerts outcome, and that value
                        // alone decides whether the Calls section runs.
                        Result =
                            Config.RegisterSettingPage(
                                out DesktopAlertsPage,
                                "I3",
                                "DESKTOPALERTS",
                                Localization.LoadString("PAGE_DESKTOP_ALERTS"),
                                largeIcon,
                                smallIcon,
                                AlertingPage,
                                pageDesktopAlerts);
                        KeepAlive();
                    }
                }
            }

      //*****************************************************************
      // Calls Page
      //*****************************************************************

            if (Result == SettingResult.SETTING_SUCCESS)
            {

            // Create the Calls Page
            I3PageCalls pageCalls =
                new I3PageCalls();

            // Reached only when the last Alerting registration to run succeeded. A failure
            // anywhere in the Alerting chain therefore drops Calls and all of its subpages.
            largeIcon =
                new System.Drawing.Icon(
                    myAssembly.GetManifestResourceStream(
                        @"PELMEDEX.ThinClient.Config.res.Calls32.ico"));

            smallIcon =
                new System.Drawing.Icon(
                    myAssembly.GetManifestResourceStream(
                        @"PELMEDEX.ThinClient.Config.res.Calls16.ico"));


            // Its result decides whether any of the three Calls subpages below is attempted. The
            // CallsPage handle it writes becomes their parent.
            Result =
                Config.RegisterSettingPage(
                    out CallsPage,
                    "I3",
                    "CALLS",
                    Localization.LoadString("PAGE_CALLS"),
                    largeIcon,
                    smallIcon,
                    null,
                    pageCalls);
            KeepAlive();

            //*****************************************************************
            // Follow Me Page [SubPage of Calls]
            //*****************************************************************

                if (Result == SettingResult.SETTING_SUCCESS)
                {

                    // Create the Follow Me Page
                    I3PageFollowMe pageFollowMe =
                        new I3PageFollowMe();

                    // Follow Me is guarded only by the result of the Calls registration.
                    largeIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.FollowMe32.ico"));

                    smallIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.FollowMe16.ico"));

                    if (bSuccess)
                    {
                        // This result is overwritten by the Call Coverage registration below,
                        // which does not check it.
                        Result =
                            Config.RegisterSettingPage(
                                out FollowMePage,
                                "I3",
                                "FOLLOWME",
                                Localization.LoadString("PAGE_FOLLOW_ME"),
                                largeIcon,
                                smallIcon,
                                CallsPage,
                                pageFollowMe);
                        KeepAlive();

                    }

            //*****************************************************************
            // Call Coverage Page [SubPage of Calls]
            //*****************************************************************

                    // Create the Call Coverage Tab
                    I3PageCallCoverage pageCallCoverage =
                        new I3PageCallCoverage();

                    // Call Coverage and Personal Prompts sit inside the same Calls-result check,
                    // so they are attempted even when Follow Me did not succeed. Each replaces
                    // Result with its own outcome. For example, if Follow Me fails and Call
                    // Coverage succeeds, Result becomes success again.
                    largeIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.CallForward32.ico"));

                    smallIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.CallForward16.ico"));

                    if (bSuccess)
                    {
                        Result =
                            Config.RegisterSettingPage(
                                out CallCoveragePage,
                                "I3",
                                "CALLCOVERAGE",
                                Localization.LoadString("PAGE_CALL_COVERAGE"),
                                largeIcon,
                                smallIcon,
                                CallsPage,
                                pageCallCoverage);
                        KeepAlive();
                    }

            //*****************************************************************
            // Personal Prompts Page [SubPage of Calls]
            //*****************************************************************

                    // Create the Personal Prompts Page
                    I3PagePersonalPrompts pagePersonalPrompts =
                        new I3PagePersonalPrompts();

                    // Only the Personal Prompts result is left in Result when this block ends, so
                    // it alone decides whether the Email section runs.
                    largeIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.Prompts32.ico"));

                    smallIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.Prompts16.ico"));

                    if (bSuccess)
                    {
                        Result =
                            Config.RegisterSettingPage(
                                out PersonalPromptsPage,
                                "I3",
                                "PERSONALPROMPTS",
                                Localization.LoadString("PAGE_PERSONAL_PROMPTS"),
                                largeIcon,
                                smallIcon,
                                CallsPage,
                                pagePersonalPrompts);
                        KeepAlive();

                    }
                }
            }

      //*****************************************************************
      // Email Configuration Page
      //*****************************************************************

            if (Result == SettingResult.SETTING_SUCCESS)
            {
              //Checking for session manager version.
              Version clientVersion = ConnManager.IceLibSession.SessionManagerVersion;

              // Requires session manager version 3.7 or later. Version 4.0 passes on Major, and
              // 3.7 and 3.9 pass on Minor. Versions 3.6 and 2.9 fall to the else branch, which
              // traces and registers no Emails page.
              if (clientVersion.Major > 3 ||  (clientVersion.Major == 3 && clientVersion.Minor>= 7)  )
              {
                  //Checking for outlook integration bit.
                  if (!ConnManager.IsConfiguredForOutlookIntegration)
                  {
                      // Reached only when the session manager version is new enough and the user
                      // is not configured for Outlook integration.
                      TraceTopics.ThinClient.status("RegisterPages - registering emails configuration page");

                      // Create the Emails Page
                      I3PageEmails pageEmails =
                          new I3PageEmails();

                      // The Size argument asks the Icon constructor for the 32x32 image within the
                      // resource. The small icon below does the same at 16x16.
                      largeIcon =
                          new System.Drawing.Icon(
                              myAssembly.GetManifestResourceStream(
                                  @"PELMEDEX.ThinClient.Config.res.Email32.ico"),
                                  new System.Drawing.Size(32, 32)
                              );

                      smallIcon =
                          new System.Drawing.Icon(
                              myAssembly.GetManifestResourceStream(
                                  @"PELMEDEX.ThinClient.Config.res.Email16.ico"),
                                  new System.Drawing.Size(16, 16)
                              );

                          // This registration is a top-level page. Its result replaces the
                          // Personal Prompts outcome only when this branch runs.
                          Result =
                              Config.RegisterSettingPage(
                                  out EmailsPage,
                                  "I3",
                                  "EMAILS",
                                  Localization.LoadString("PAGE_EMAILS"),
                                  largeIcon,
                                  smallIcon,
                                  null,
                                  pageEmails);
                          KeepAlive();
                  }
                  else
                  {
                      // Neither skip branch touches Result. When the Emails page is left out
                      // because of Outlook integration or an old session manager, the sections
                      // after it still run on the previous outcome.
                      TraceTopics.ThinClient.status("User is registered for outlook integration - Not showing the email configuration");
                  }
              }
              else
              {
                 TraceTopics.ThinClient.status("RegisterPages - incorrect version installed ({}); emails config page will NOT be registered)" , clientVersion.ToString() );
              }
            }

      //*****************************************************************
      // IP Phone Configuration page
      //*****************************************************************
            
            if (Result == SettingResult.SETTING_SUCCESS)
            {

                // Create the IP Phone Page
                I3PagePhoneFeatures pagePhone =
                    new I3PagePhoneFeatures();

                // A single resource is loaded, and the same Icon object is passed as both the
                // large and the small icon.
                largeIcon =
                    new System.Drawing.Icon(
                        myAssembly.GetManifestResourceStream(
                            @"PELMEDEX.ThinClient.Config.res.IPPhoneSettings.ico"));

                // the same icon serves as the small icon
                smallIcon = largeIcon;

                if (bSuccess)
                {
                    // This is a top-level page. It runs whenever the section before it left Result
                    // at success.
                    Result =
                        Config.RegisterSettingPage(
                            out IPPhonePage,
                            "I3",
                            "IPPHONE",
                            Localization.LoadString("PAGE_IP_PHONE"),
                            largeIcon,
                            smallIcon,
                            null,
                            pagePhone);
                    KeepAlive();
                }
            }

      //*****************************************************************
      // Monitored Queues Page
      //*****************************************************************
            
            if (Result == SettingResult.SETTING_SUCCESS && ConnManager.VermillionOrHigher )
            {

               // Create the Monitored Queues Page
               I3PageMonitoredQueues pageMonitoredQueues =
                   new I3PageMonitoredQueues();

               // Besides Result, this section requires ConnManager.VermillionOrHigher. When that
               // is false the page is skipped and Result keeps the IP Phone outcome.
               largeIcon =
                   new System.Drawing.Icon(
                       myAssembly.GetManifestResourceStream(
                           @"PELMEDEX.ThinClient.Config.res.MonitoredQueues32.ico"));

               smallIcon =
                   new System.Drawing.Icon(
                       myAssembly.GetManifestResourceStream(
                           @"PELMEDEX.ThinClient.Config.res.MonitoredQueues16.ico"));
               
               if (bSuccess)
               {
                   // Registered as a top-level page. Its outcome gates the Pages section that
                   // follows.
                   Result =
                       Config.RegisterSettingPage(
                           out MonitoredQueuesPage,
                           "I3",
                           "MONITOREDQUEUES",
                           Localization.LoadString("PAGE_MONITORED_QUEUES"),
                           largeIcon,
                           smallIcon,
                           null,
                           pageMonitoredQueues);
                   KeepAlive();
               }
            }

      //*****************************************************************
      // Pages (Tabs) page
      //*****************************************************************
            
                if (Result == SettingResult.SETTING_SUCCESS)
                {

                    // Create the Pages Page
                    I3PagePages pagePages =
                        new I3PagePages();

                    // The Pages section creates the parent entry for Quick Keys, so it must finish
                    // before the Quick Keys block reads PagesPage.
                    largeIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.Tabs32.ico"));

                    smallIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.Tabs16.ico"));
                    
                        // The PagesPage handle written here is the parent passed for Quick Keys
                        // below.
                        Result =
                            Config.RegisterSettingPage(
                                out PagesPage,
                                "I3",
                                "CLIENTPAGES",
                                Localization.LoadString("PAGE_PAGES"),
                                largeIcon,
                                smallIcon,
                                null,
                                pagePages);
                        KeepAlive();

      //*****************************************************************
      // Quick Keys page [Subpage of Pages]
      //*****************************************************************

                        bool QuickKeysIsEnabled =
                            LocalSettings.GetConfigValue("EnableQuickKeys", true);

                        // The EnableQuickKeys setting is read just above, with true passed as the
                        // default. The Quick Keys page needs that setting, an operator console
                        // connection and a successful Pages registration.
                        if (Result == SettingResult.SETTING_SUCCESS)
                        {
                            // If QuickKeys was enabled and the user is an
                            // Operator Console add in, they can configure it
                            if(QuickKeysIsEnabled && ConnManager.OperatorConsole)
                            {
                                // Create the QuickKeys Page
                                I3PageQuickKeys pageQuickKeys =
                                    new I3PageQuickKeys();

                                largeIcon =
                                    new System.Drawing.Icon(
                                        myAssembly.GetManifestResourceStream(
                                            @"PELMEDEX.ThinClient.Config.res.QuickKeys32.ico"));

                                smallIcon =
                                    new System.Drawing.Icon(
                                        myAssembly.GetManifestResourceStream(
                                            @"PELMEDEX.ThinClient.Config.res.QuickKeys16.ico"));

                                    // Parented to PagesPage, so it is nested under Pages. When the
                                    // Quick Keys conditions fail, Result still holds the Pages
                                    // outcome for the General check.
                                    Result =
                                        Config.RegisterSettingPage(
                                            out QuickKeysPage,
                                            "I3",
                                            "QUICKKEYS",
                                            Localization.LoadString("PAGE_QUICKKEYS"),
                                            largeIcon,
                                            smallIcon,
                                            PagesPage,
                                            pageQuickKeys);
                                    KeepAlive();
                            }
                        }
                }

      //*****************************************************************
      // General page
      //*****************************************************************
                
                if (Result == SettingResult.SETTING_SUCCESS)
                {

                    // Create the General Page
                    I3PageGeneral pageGeneral =
                        new I3PageGeneral();

                    // This is a top-level page. It is gated on whichever registration last wrote
                    // Result: Quick Keys when that page ran, and Pages otherwise.
                    largeIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.General32.ico"));

                    smallIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.General16.ico"));

                        Result =
                            Config.RegisterSettingPage(
                                out GeneralPage,
                                "I3",
                                "GENERAL",
                                Localization.LoadString("PAGE_GENERAL"),
                                largeIcon,
                                smallIcon,
                                null,
                                pageGeneral);
                        KeepAlive();
                }

      //*****************************************************************
      // Plug-in Configuration page
      //*****************************************************************
                
                if (Result == SettingResult.SETTING_SUCCESS)
                {

                    // Create the Plug-in Page
                    I3PagePlugin pagePlugin =
                        new I3PagePlugin();

                    // This is a top-level page. It is gated on the General registration's result.
                    largeIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.Plugin32.ico"));

                    smallIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.Plugin16.ico"));

                        Result =
                            Config.RegisterSettingPage(
                                out PluginPage,
                                "I3",
                                "PLUGIN",
                                Localization.LoadString("PAGE_PLUGIN"),
                                largeIcon,
                                smallIcon,
                                null,
                                pagePlugin);
                        KeepAlive();
                }

      //*****************************************************************
      // EFAQ Configuration page
      //*****************************************************************

            if (Result == SettingResult.SETTING_SUCCESS)
            {
                // EFAQ is registered only when I3PageEFAQConfig.IsEFAQInstalled reports an
                // install. Otherwise the method ends with Result unchanged.
                if (I3PageEFAQConfig.IsEFAQInstalled())
                {
                    // Create the EFAQConfig Page
                    I3PageEFAQConfig pageEFAQConfig =
                        new I3PageEFAQConfig();

                    // As with Emails, explicit sizes select the 32x32 and 16x16 images from their
                    // icon resources.
                    largeIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.EFaqConfig32.ico"),
                                new System.Drawing.Size(32, 32)
                            );

                    smallIcon =
                        new System.Drawing.Icon(
                            myAssembly.GetManifestResourceStream(
                                @"PELMEDEX.ThinClient.Config.res.EFaqConfig16.ico"),
                                new System.Drawing.Size(16, 16)
                            );

                    Result =
                        Config.RegisterSettingPage(
                            out EFAQConfigPage,
                            "I3",
                            "EFAQCONFIG",
                            Localization.LoadString("PAGE_EFAQCONFIG"),
                            largeIcon,
                            smallIcon,
                            null,
                            pageEFAQConfig);
                }
            }
        }

        /// <summary>
        /// Decides whether to call Application.DoEvents, which processes queued window messages so
        /// UI events can run in the middle of RegisterPages. It then records the time of this call.
        /// </summary>
        private void KeepAlive()
        {
            // The finally block refreshes the timestamp even if DoEvents throws, so the next call
            // measures from this one.
            try
            {
                // Messages are pumped only when fewer than 200 ms have passed since the previous
                // call. If the last call was at t=0 and now is t=150 ms, then t=200 is later than
                // now, CompareTo returns a positive value and DoEvents runs. At t=250 ms the
                // result is negative and DoEvents is skipped.
                if (this._lastKeepAlive.AddMilliseconds(200).CompareTo(DateTime.Now) > 0)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            finally
            {
                this._lastKeepAlive = DateTime.Now;
            }
        }
   }
}
