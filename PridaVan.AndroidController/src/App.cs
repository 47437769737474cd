/*
 * Builds the application-wide Autofac container when the process starts and exposes it through the
 * static Container property, from which activities resolve services, dialogs, game pad fragments
 * and controllers. It also keeps CrossCurrentActivity pointing at an activity by setting it
 * whenever one is created, started or resumed. Most services are registered as single instances
 * shared by every consumer, while the IPC clients, the event raiser, fragments and touch
 * controllers get a new instance on each resolve. Container stays null until OnCreate finishes
 * building it, so nothing can resolve from it before then.
 */
using System;
using Android.App;
using Android.OS;
using Autofac;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.BusinessLogic;
using PridaVan.AndroidController.BusinessLogic.Ads;
using PridaVan.AndroidController.BusinessLogic.ConnectionTime;
using PridaVan.AndroidController.BusinessLogic.Events;
using PridaVan.AndroidController.Controllers;
using PridaVan.AndroidController.CustomControls;
using PridaVan.AndroidController.Fragments;
using PridaVan.AndroidController.Fragments.GamePads;
using PridaVan.AndroidController.Fragments.GamePads.Data;
using PridaVan.AndroidController.Fragments.MainDialogs;
using PridaVan.AndroidController.Fragments.MainDialogs.BeforeConnect;
using PridaVan.AndroidController.Fragments.MainDialogs.Connect;
using PridaVan.AndroidController.Fragments.MainDialogs.Errors;
using PridaVan.AndroidController.Fragments.MainDialogs.SelectTheme;
using PridaVan.AndroidController.Fragments.MainDialogs.StartGuide;
using PridaVan.AndroidController.Fragments.Other;
using PridaVan.Common;
using PridaVan.Ipc.Base;
using PridaVan.Ipc.Base.Abstraction;
using PridaVan.Ipc.Base.Services.Client;
using PridaVan.Ipc.Base.Serializer;
using PridaVan.Ipc.Messages;
using Plugin.CurrentActivity;

namespace PridaVan.AndroidController
{
    [Application]
    public class App : Application, Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// Set once, at the end of OnCreate, and read through App.Container.Resolve.
        /// </summary>
        public static IContainer Container { get; private set; }

        /// <summary>
        /// Xamarin.Android calls this JNI-handle constructor to create the managed peer of the Java
        /// Application object; it only hands the handle to the base class.
        /// </summary>
        public App(IntPtr handle, Android.Runtime.JniHandleOwnership transer) : base(handle, transer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Registered first, so the callbacks are in place before any activity is created.
            this.RegisterActivityLifecycleCallbacks(this);
            CrossCurrentActivity.Current.Init(this);

            // These two are built here rather than by the container and then registered as
            // instances, so Autofac returns these exact objects to every consumer.
            var appCenterManager = new AppCenterManager();
            var appInfo = new AppInfo(ApplicationContext);

            var builder = new ContainerBuilder();
            // SingleInstance gives one object per container, so every resolver of the state model,
            // listener, logger and the other singletons shares the same state.
            builder.RegisterType<AppStateModel>().SingleInstance();
            builder.RegisterType<ServerCompatibility>().As<IServerCompatibility>().SingleInstance();
            builder.RegisterType<SerwerListener>().SingleInstance();
            builder.RegisterType<Logger>().As<Common.ILogger>().SingleInstance();
            builder.RegisterType<ErrorsFormatter>().As<IErrorFormatter>().SingleInstance();
            builder.RegisterType<HeartBeatControllerV2>().As<IHeartBeatController>().SingleInstance();
            builder.RegisterType<NativeLib>().SingleInstance();
            builder.RegisterInstance<IAppCenterManager>(appCenterManager);
            builder.RegisterInstance(appInfo);

            builder.RegisterType<ActivePointersStore>().SingleInstance();

            builder.RegisterType<RewardedVideoAdManager>().As<IAdsManager>().SingleInstance();
            builder.RegisterType<ConnectionTimeManager>().As<IConnectionTimeManager>().SingleInstance();
            builder.RegisterType<ConnectionTimer>().As<IConnectionTimer>().SingleInstance();

            // With no lifetime call, Autofac's default of instance per dependency applies, so each
            // consumer of the serializer, the IPC clients, the broadcast listener and IEventRaiser
            // gets its own instance.
            builder.RegisterType<IpcProtobufSerializer>().As<IIpcSerializer>();
           
            // TypedParameter matches constructor parameters by type, so IpcConstants.UdpPort goes to the
            // listener's int parameter and false to its bool parameter; a constructor with two int
            // or two bool parameters would get the same value in both.
            builder.RegisterType<IpcBroadcastListener<ServerBroadcastDto>>()
                .As<PridaVan.Ipc.Base.Abstraction.IIpcBroadcastListener<ServerBroadcastDto>>()
                .WithParameter(new TypedParameter(typeof(int), IpcConstants.UdpPort))
                .WithParameter(new TypedParameter(typeof(bool), false));
            builder.RegisterType<IpcRestClient>().As<PridaVan.Ipc.Base.Abstraction.IIpcRestClient>();
            builder.RegisterType<IpcPushClient>().As<PridaVan.Ipc.Base.Abstraction.IIpcPushClient>();
            builder.RegisterType<DeviceInfo>().As<IDeviceInfo>().SingleInstance();
            builder.RegisterType<Options>().As<IOptions>().SingleInstance();
            builder.RegisterType<ConnectionHelper>().As<IConnectionHelper>().SingleInstance();
            builder.RegisterType<PopupsFactory>().As<IPopupsFactory>().SingleInstance();
            builder.RegisterType<ToastHelper>().As<IToastHelper>().SingleInstance();
            builder.RegisterType<VibrationHelper>().As<IVibrationHelper>().SingleInstance();
            builder.RegisterType<ExternalServicesHelper>().As<IExternalServicesHelper>().SingleInstance();
            builder.RegisterType<EventRaiser>().As<IEventRaiser>();

            builder.RegisterType<MainDialogsFragmentSwitcherV2>().As<IMainDialogsFragmentSwitcher>().SingleInstance();
            // Each dialog is registered both as plain IDialogFragment and keyed by
            // DialogFragmentType, so a specific dialog is resolved by its key; resolving
            // IDialogFragment without a key returns the last one registered,
            // BeforeConnectFreeFragment.
            builder.RegisterType<ConnectServerDialogFragment>().As<IDialogFragment>().Keyed<IDialogFragment>(DialogFragmentType.ConnectServerDialog);
            builder.RegisterType<OptionsDialogFragment>().As<IDialogFragment>().Keyed<IDialogFragment>(DialogFragmentType.OptionsDialog);
            builder.RegisterType<StartGuideDialogFragment>().As<IDialogFragment>().Keyed<IDialogFragment>(DialogFragmentType.StartGuideDialog);
            builder.RegisterType<AboutDialogFragment>().As<IDialogFragment>().Keyed<IDialogFragment>(DialogFragmentType.AboutDialog);
            builder.RegisterType<ProDialogFragment>().As<IDialogFragment>().Keyed<IDialogFragment>(DialogFragmentType.ProDialog);
            builder.RegisterType<ErrorDialogFragment>().As<IDialogFragment>().Keyed<IDialogFragment>(DialogFragmentType.ErrorDialog);
            builder.RegisterType<ContactMeDialogFragment>().As<IDialogFragment>().Keyed<IDialogFragment>(DialogFragmentType.ContactMeDialog);
            builder.RegisterType<FreeSelectThemeDialogFragment>().As<IDialogFragment>().Keyed<IDialogFragment>(DialogFragmentType.SelectThemeDialog);
            builder.RegisterType<BeforeConnectFreeFragment>().As<IDialogFragment>().Keyed<IDialogFragment>(DialogFragmentType.BeforeConnectionFreeDialog);
            // The ad card controller is shared, while PopupLoadingFragment is created anew on each
            // resolve.
            builder.RegisterType<WatchAdCardController>().SingleInstance();
            builder.RegisterType<PopupLoadingFragment>();

            builder.RegisterType<GamePadsFragmentsSwitcher>().As<IGamePadsFragmentsSwitcher>().SingleInstance();
            builder.RegisterType<MivavikLightFreeGamePadFragment>().AsSelf();
            // AsImplementedInterfaces exposes each data class under every interface it implements;
            // where several share an interface, a single resolve returns the last registered class
            // and an IEnumerable resolve returns all of them.
            builder.RegisterType<MivavikLightGamePadData>().AsImplementedInterfaces();
            builder.RegisterType<MivavikDarkGamePadData>().AsImplementedInterfaces();
            builder.RegisterType<JoysticksGamePadData>().AsImplementedInterfaces();
            builder.RegisterType<RetroPsGamePadData>().AsImplementedInterfaces();
            builder.RegisterType<PsGamePadData>().AsImplementedInterfaces();

            // Each resolve creates a new controller, so separate resolves never share controller
            // state.
            builder.RegisterType<MainController>().InstancePerDependency();
            builder.RegisterType<L1L2R1R2ButtonsController>().InstancePerDependency();
            builder.RegisterType<ABXYButtonsController>().InstancePerDependency();
            builder.RegisterType<ArrowsController>().InstancePerDependency();
            builder.RegisterType<JoystickArrowsController>().InstancePerDependency();
            builder.RegisterType<JoysticksController>().InstancePerDependency();
            builder.RegisterType<XBoxMenuButtonsController>().InstancePerDependency();
            builder.RegisterType<ConnectController>().InstancePerDependency();
            builder.RegisterType<TimeProgressController>().InstancePerDependency();

            // Building comes last, so every registration above is included.
            Container = builder.Build();
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            // Removes the callbacks registered at the start of OnCreate.
            this.UnregisterActivityLifecycleCallbacks(this);
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            // Created, started and resumed all set the current activity, and paused, stopped and
            // destroyed do not clear it, so it holds whichever activity last reached one of these
            // three stages.
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity)
        {
        }
    }
}
