/*
 * Holds pending NetCommands in a list guarded by a lock on that list, with an interlocked counter
 * so readers can skip the lock when nothing is queued. Commands join at the back with Add or the
 * front with Insert, and leave through Get, which takes the head only if its prerequisite is met,
 * or Get(max), which takes ready commands from anywhere.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Log;

namespace BelsaNex.ClientFramework.Net.Command {

public class NetCommandQueue {

    private readonly NetCommandHandler handler;
    private List<NetCommand> commandQueue;
    /// <summary>
    /// Kept equal to the list's length under the lock; Count and the early exits in both Get
    /// methods read it without locking.
    /// </summary>
    private int tasksQueued;

    public NetCommandQueue(NetCommandHandler handler) {
        this.handler = handler;
        commandQueue = new List<NetCommand>();
    }

    public int Count()
    {
        return this.tasksQueued;
    }

    public void Insert(NetCommand command) {
        if (command == null) return;
        lock(commandQueue) {
            commandQueue.Insert(0, command);
            Interlocked.Increment(ref tasksQueued);
        }
    }

    public void Add(NetCommand command) {
        if (command == null) return;
        lock(commandQueue) {
            commandQueue.Add(command);
            Interlocked.Increment(ref tasksQueued);
        }
    }

    public void Remove(NetCommand command) {
        if (command == null) return;
        lock(commandQueue) {
            if (commandQueue.Remove(command)) Interlocked.Decrement(ref tasksQueued);
        }
    }

    /// <summary>
    /// The returned array can end in nulls: with max 3 and two queued commands where the second is
    /// blocked, count is 2, commands[0] is the first and commands[1] stays null.
    /// </summary>
    public NetCommand[] Get(int max) {
        if (this.tasksQueued == 0) return null;

        lock(commandQueue) {

            if (commandQueue.Count == 0) return null;

            int count = Math.Min(max, commandQueue.Count);
            NetCommand[] commands = new NetCommand[count];
            for (int i = 0; i < count; i++) {

                NetCommand command = RemoveNextAvailableCommand();
                commands[i] = command;

                if (command == null) {
                    break;
                }
            }

            return commands;
        }
    }

    /// <summary>
    /// Scans from the front and removes the first command with no prerequisite or a met one, so
    /// blocked commands keep their place; callers hold the lock.
    /// </summary>
    private NetCommand RemoveNextAvailableCommand() {

        int n = 0;
        while (n < commandQueue.Count)
        {
            NetCommand command = commandQueue[n];
            if (command.Prerequisite != null && !command.Prerequisite.IsMet())
            {
                // This command is not available yet. Check for the next one...
                n++;
                continue;
            }

            // Remove and return command.
            commandQueue.RemoveAt(n);
            Interlocked.Decrement(ref tasksQueued);
            return command;
        }

        return null;
    }

    public NetCommand Get() {

        if (this.tasksQueued == 0) return null;

        lock(commandQueue) {

            if (commandQueue.Count == 0) return null;

            // Grab command at front of queue.
            NetCommand command = commandQueue.ElementAt(0);
            // Unlike Get(max), a blocked head command stops this method even if later commands are
            // ready.
            if (command.Prerequisite != null && !command.Prerequisite.IsMet())
            {
                return null;
            }

            commandQueue.RemoveAt(0);
            Interlocked.Decrement(ref tasksQueued);
            return command;
        }
    }

    public void Clear() {
        lock(commandQueue) {

            for (int i = 0; i < commandQueue.Count; i++) {
                NetCommand command = commandQueue[i];
                if (command == null) continue;
                command.ClearEvents();
            }

            commandQueue.Clear();
            this.tasksQueued = 0;
        }
    }
}

}
