// The director side of the native routines: the command manager and command platform singletons (each built on
// first use and registered for teardown at unload, as a function-local static is), the events' teardown, the unload
// steps of the events' handler map and the graphics factory, and the destructors of the command platform and
// graphics factory bases.
using System;

internal unsafe partial class Module1
{
    private static CTsCommandManager* s_commandManager;
    private static CTsRevitCommandPlatform* s_commandPlatform;

    /// <summary>The unload step RegisterCommandManagerCleanup registers: the command manager's teardown.</summary>
    internal static delegate*<void> CommandManagerCleanup = &DestroyCommandManager;

    /// <summary>The command manager; it keeps the current command number at 24.</summary>
    internal static CTsCommandManager* GetCommandManager()
    {
        if (s_commandManager == null)
        {
            s_commandManager = (CTsCommandManager*)@new(28);
            RegisterCommandManagerCleanup();
        }
        return s_commandManager;
    }

    private static void DestroyCommandManager()
    {
        delete(s_commandManager);
        s_commandManager = null;
    }

    /// <summary>The command platform, as an address; the word at 20 is nonzero while it runs a command.</summary>
    internal static long GetCommandPlatform()
    {
        if (s_commandPlatform == null)
        {
            s_commandPlatform = (CTsRevitCommandPlatform*)@new(24);
            RegisterCommandPlatformCleanup();
        }
        return (long)s_commandPlatform;
    }

    /// <summary>The unload step RegisterCommandPlatformCleanup registers: the command platform's teardown.</summary>
    internal static void DestroyCommandPlatform()
    {
        if (s_commandPlatform == null) return;
        CleanUpCommandPlatform(s_commandPlatform);
        delete(s_commandPlatform);
        s_commandPlatform = null;
    }

    /// <summary>
    /// The command manager's step when a command has ended (a director's teardown hands SetCommandNumber its number) and
    /// the platform runs no other: no command is current any more, so the number goes back to 0. While the platform
    /// still runs a command, the number set stays.
    /// </summary>
    internal static void ClearCommandNumber(CTsCommandManager* p0)
    {
        *(int*)((byte*)p0 + 24) = 0;
    }

    /// <summary>The events' handler functions by event number (a std::map&lt;int, boost::function&gt;), when there is one.</summary>
    private static std.EventHandlerMap* s_eventHandlers;

    /// <summary>The unload step RegisterEventHandlersCleanup registers: the events' handler map is torn down.</summary>
    internal static void DestroyEventHandlers()
    {
        if (s_eventHandlers == null) return;
        DestroyEventHandlerMap(s_eventHandlers);
        delete(s_eventHandlers);
        s_eventHandlers = null;
    }

    /// <summary>The plug-in's graphics factory, when there is one.</summary>
    private static CGrRevitFactory* s_revitFactory;

    /// <summary>The unload step RegisterFactoryCleanup registers: the graphics factory is torn down.</summary>
    internal static void DestroyGraphicsFactory()
    {
        if (s_revitFactory == null) return;
        ReleaseFactory(s_revitFactory);
        delete(s_revitFactory);
        s_revitFactory = null;
    }

    /// <summary>~CTsCommandPlatform: the base platform's hooks hold nothing, so there is nothing to release.</summary>
    internal static void DestroyTsCommandPlatform(CTsCommandPlatform* p0)
    {
    }

    /// <summary>~CGrFactory: the base factory makes nothing of its own and holds nothing to release.</summary>
    internal static void DestroyGrFactory(CGrFactory* p0)
    {
    }

    /// <summary>~CTsEvent: releases the handler functions at 312 (ProcessEvent's) and 344 (ProcessRevitEvent's).</summary>
    internal static void DestroyTsEvent(CTsEvent* p0)
    {
        DestroyFunction((boost.function*)((byte*)p0 + 344));
        DestroyFunction((boost.function*)((byte*)p0 + 312));
    }

    /// <summary>CAsmUnitData's copy constructor: the first word as it is, the rest as CopyVehicleUnitRecords copies a record.</summary>
    internal static void CopyAsmUnitData(CAsmUnitData* p0, CAsmUnitData* p1)
    {
        *(int*)p0 = *(int*)p1;
        CopyVehicleUnitRecords(p1, (CAsmUnitData*)((byte*)p1 + 496), p0, default);
    }
}
