/*
 * Event list that holds each subscriber's target only through a WeakReference, so a subscriber
 * that is collected without calling remove is dropped instead of kept alive. Registrations form a
 * singly linked list behind a sentinel head, guarded by eventLock. fire walks the list and calls
 * each handler by reflection with the fire arguments, releasing the lock around every call and
 * noting the current item in criticalItem so a concurrent remove of its successor can reroute the
 * walk. Items whose target died or whose handler threw are gathered and unlinked after the walk.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;

namespace CAN
{
    /// <summary>
    /// Ersatz für normales Event mit garantierter Speicherberäumung auch wenn nicht alle Objekte 
    /// remove aufrufen
    /// </summary>
    public class WeakEvent
    {
		/// <summary>
		/// Debug dump of living registrations: static handlers by method, control targets with
		/// their parent chain outermost first, other targets by ToString; dead targets are skipped.
		/// </summary>
		public void PrintEventHolders()
		{
			lock (eventLock)
			{				
				// Starts at the sentinel and looks one item ahead, so the sentinel itself is never
				// printed.
				for (EventListItem e0 = firstEventHolder; e0.next != null; e0 = e0.next)
				{
					EventListItem e = e0.next;
					
					if (e.obj == null)
					{
						Console.WriteLine("Static: "+e.method);	
					}
					else
					{
						Object o = e.obj.Target;
						if (e.obj.IsAlive)
						{
							if (o.GetType().IsSubclassOf(typeof(System.Windows.Forms.Control)))
							{
								StringBuilder s = new StringBuilder();
								System.Windows.Forms.Control c = (System.Windows.Forms.Control) o;
								
								while (c != null)
								{
									s.Insert(0,""+c+">");
									c = c.Parent;
								}
								Console.WriteLine(s + ": " + e.method);						
							}
							else
							{
								Console.WriteLine(o + ": " + e.method);						
							}									
						}				
					}
				}
			}
		}
        /// <summary>
        /// holds the next element, the element needs to strongly reference this holder
        /// </summary>
        private class EventListItem
        {
            public EventListItem next;
            public MethodInfo method;
            /// <summary>
            /// null if method is static
            /// </summary>
            public WeakReference obj;

            public EventListItem(MethodInfo method, object obj)
            {
                this.method = method;
                if (obj != null)
                {
                    // Only a weak reference is kept, so the registration alone does not stop the
                    // target from being collected.
                    this.obj = new WeakReference(obj);
                }
                else
                {
                    this.obj = null;
                }
                next = null;

            }
        }

        //enthält die Registrierten Events
        private EventListItem firstEventHolder;
        private int eventCount;
        /// <summary>
        /// Item whose handler fire is running outside the lock, or null; remove(Delegate) uses it
        /// to reroute the walk past items it unlinks.
        /// </summary>
        private EventListItem criticalItem;
        private object eventLock = new object();


        public WeakEvent()
        {
            // Sentinel head with no method and no target; it is never called or removed, so every
            // insert and unlink has a predecessor.
            firstEventHolder = new EventListItem(null, null);
        }



        /// <summary>
        /// wenn man ein neues Item reinsetzt muss man pürfen ob das Item nicht gerade im Zugriff ist
        /// </summary>
        /// <param name="t"></param>
        public void add(Delegate t)
        {
            lock (eventLock)
            {
                EventListItem tmpPre = this.firstEventHolder;
                EventListItem tmpPost = this.firstEventHolder.next;
                // New items go straight after the head, so the newest runs first, and an item
                // added while fire runs is not reached by that walk.
                tmpPre.next = new EventListItem(t.Method, t.Target);
                
                tmpPre.next.next = tmpPost;
                eventCount++;
            }

        }

        /// <summary>
        /// Nicht Threadsicher!
        /// entfernt das Item - t ist immer ein gültiges eigenes Item - das Item muss von außen sicher sein
        /// </summary>
        /// <param name="t"></param>
        private void remove(EventListItem t)
        {
            lock (eventLock)
            {
                // Matches by reference and keeps scanning after a hit; an item that
                // remove(Delegate) already unlinked is not found, so eventCount drops only once.
                for (EventListItem e = this.firstEventHolder; e != null && e.next != null; e = e.next)
                {
                    System.Diagnostics.Debug.Assert(e.next != null);
                    if (e.next == t)
                    {

                        System.Diagnostics.Debug.WriteLine("removed");
                                EventListItem tmp = e.next;

                                e.next = e.next.next;
                                eventCount--;
                                System.Diagnostics.Debug.WriteLine("Block Remove: " + eventCount);  
                    }
                }
            }
        }


        /// <summary>
        /// fügt einen Delegaten zur Löschung frei, muss über die gleichen Mittel aktiv registriert werden und kann dann
        /// in (+=,-=) benutzt werden
        /// </summary>
        /// <param name="t"></param>
        public void remove(Delegate t)
        {
            // Unlinks every item that matches t by method and target, not just the first, and also
            // prunes any item whose target has been collected.
            lock (eventLock)
            {
                EventListItem e0 = firstEventHolder.next;
                EventListItem p0 = firstEventHolder;

                while (e0 != null)
                {
                    if (e0.obj == null)
                    {
                        // A static item matches only a delegate with no target and the same
                        // method.
                        if ((t.Target == null) && (t.Method == e0.method))
                        {
                            //remove
                            EventListItem tmp = e0;
                            p0.next = e0.next;
                            eventCount--;
                            System.Diagnostics.Debug.WriteLine("Remove: " + eventCount);
                            if (this.criticalItem != null)
                            {
                                // If fire is calling the item just before the unlinked one, its
                                // next is moved on; this also keeps fire's walk right when the
                                // current item was itself unlinked earlier, since its stale next
                                // is then updated too.
                                if (this.criticalItem.next == tmp)
                                {
                                    this.criticalItem.next = e0.next;
                                }
                            }
                        }
                    }
                    else
                    {

                        // The target is read into a strong local before IsAlive is tested, so it
                        // cannot be collected between the check and the comparison.
                        Object o = e0.obj.Target;
                        if ((!e0.obj.IsAlive) ||//vergessen remove aufzurufen 
                            (o == t.Target) && (t.Method == e0.method))
                        {
                            //remove
                            EventListItem tmp = e0;
                            p0.next = e0.next;
                            eventCount--;
                            System.Diagnostics.Debug.WriteLine("Remove: " + eventCount);
                            if (this.criticalItem != null)
                            {
                                if (this.criticalItem.next == tmp)
                                {
                                    this.criticalItem.next = e0.next;
                                }
                            }
                        }
                    }

                    // A removed item is no predecessor; p0 stays on the last kept item.
                    if (p0.next == e0) p0 = e0;

                    e0 = e0.next;
                }
            }
        }

        public int RegisteredEvents
        {
            get
            {
                return this.eventCount;
            }
        }
        /// <summary>
        ///             Event starten
        /// </summary>
        /// <param name="data"></param>
        public void fire(params object[] data)
        {
            

            // Dead or failing items are collected here and unlinked only after the walk ends.
            LinkedList<EventListItem> rechargeList = new LinkedList<EventListItem>();

            System.Threading.Monitor.Enter(this.eventLock);
            EventListItem currentItem = firstEventHolder.next;
            while (currentItem != null)
            {
                this.criticalItem = currentItem;
                // The lock is released around each handler call, so handlers and other threads can
                // add or remove meanwhile; criticalItem, set just above, lets such a remove keep
                // this walk's next link current.
                System.Threading.Monitor.Exit(this.eventLock);
                //hier müssen fehler wegen der Threadsicherung abgefangen werden
                if (currentItem.obj == null)
                {
                    //statisch
                    try
                    {
                        currentItem.method.Invoke(null, data);
                    }
                    catch (TargetInvocationException)
                    {
                        // MethodInfo.Invoke wraps any exception the handler throws in
                        // TargetInvocationException; such a handler is dropped after the walk.
                        Console.WriteLine("Problem Static Call: " + currentItem.method+"() Item will be removed");
                        rechargeList.AddLast(currentItem);
                    }
                }
                else
                {
                    // Strong local taken before IsAlive, so a live target stays alive for the
                    // call.
                    Object obj = currentItem.obj.Target;
                    if (currentItem.obj.IsAlive)
                    {
                        try
                        {
                            currentItem.method.Invoke(obj, data);
                        }
                        catch (TargetInvocationException)
                        {
                            Console.WriteLine("Problem Object Call: " + obj+"."+currentItem.method + "() Item will be removed");
                            rechargeList.AddLast(currentItem);
                        }

                    }
                    else
                    {
                        //bestätige das löschen
                        rechargeList.AddLast(currentItem);
                        
                    }
                }

                // Next is read under the lock so it sees any rerouting done by a concurrent
                // remove.
                System.Threading.Monitor.Enter(this.eventLock);

                //gehe zum nächsten Objekt
                currentItem = currentItem.next;
                this.criticalItem = null;
            }
            System.Threading.Monitor.Exit(this.eventLock);
            // Runs outside the lock; each remove takes it again. For example, if two of five
            // handlers had dead targets, eventCount goes from 5 to 3.
            foreach(EventListItem item in rechargeList)
            {
                remove(item);
            }


        }
    }
}
