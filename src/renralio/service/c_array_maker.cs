/*
 * Fills an array by running a caller-supplied delegate on a fresh List and keeping the result as a
 * snapshot. Completion is reported through on_enumeration_end_event on the Dispatcher captured at
 * construction. enumerate runs the delegate on the calling thread and throws on failure.
 * try_enumerate also runs it on the calling thread but reports failure as a result code. begin
 * runs it on a new thread through proc. _synch guards _started, _array and _thread. With monopoly
 * set, a run started while another is in progress is refused. Dispose clears the dispatcher and
 * the array, so any later run is refused.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Threading;

namespace  renralio.service
{
// ========================== class c_array_maker ========================== //
public class c_array_maker<t_type> : IDisposable
    {
    // ======================= class c_exception_busy ======================= //
    public class  c_exception_busy : Exception
        {
        public c_exception_busy() : base("Enumeration already started or object is dispoosed") {}

        } // public class  c_exception_busy : Exception
        
    // ======================= class c_exception_error ======================= //
    public class  c_exception_error : Exception
        {
        public  c_exception_error(Exception parent) : base("Delegate breaked", parent) {}
        
        } //  public class  c_exception_error : Exception
    
    //  ======================= class c_end_args ======================= //
    public class c_end_args : EventArgs
        {
        public enum    e_result
            {
            ok, block, canceled, breaked
            }
            
        protected e_result              _result;
        public           e_result       result              { get { return _result; } }
        
        protected t_type[]              _array;
        public           t_type[]       array               { get { return _array; } }
        
        public c_end_args(e_result result, t_type[] array) { _result = result; _array = array; }
        } // public class c_end_args : EventArgs
        
    // ==================== public enum_end event and args ==================== //
    public delegate void delegate_enumeration_end(object sender, c_end_args e);
    
    // ==================== public enum_end event and args ==================== //
    private  delegate_enumeration_end _enumeration_end;
    public event delegate_enumeration_end on_enumeration_end_event
        { 
        // This is a lock-free subscribe. It combines the handler with the current list, then
        // publishes the new list only if no other thread changed the field in the meantime;
        // otherwise it retries with the newer list.
        add        { delegate_enumeration_end d = _enumeration_end; for (;;) { delegate_enumeration_end b, c; b = d; c = (delegate_enumeration_end)Delegate.Combine(b, value); d = Interlocked.CompareExchange (ref _enumeration_end, c, b); if ((object)d == (object)b) break; } }
        // Same retry loop as add, but removing the handler.
        remove     { delegate_enumeration_end d = _enumeration_end; for (;;) { delegate_enumeration_end b, c; b = d; c = (delegate_enumeration_end)Delegate.Remove  (b, value); d = Interlocked.CompareExchange (ref _enumeration_end, c, b); if ((object)d == (object)b) break; } }
        }

    // ==================== public delegate_fill_array ==================== //
    public delegate void delegate_fill_array(List<t_type> list);
    
    // ==================== protected _fill ==================== //
    protected delegate_fill_array  _fill = null;
    
    // ==================== protected _clear ==================== //
    protected bool  _clear = false;
    
    // ==================== protected _monopoly ==================== //
    protected bool  _monopoly = false;
    
    // ==================== protected _dispather ==================== //
    protected Dispatcher _dispather = null;
    
    // ==================== protected _synch ==================== //
    protected object _synch = new object();
    
    // ==================== protected _array ==================== //
    protected t_type[] _array = new t_type[0];
    
    // ==================== public array ==================== //
    public t_type[]  array
        {
        // Locking means readers get the most recently published array reference, not one still
        // being swapped.
        get
            {
            lock (_synch) 
                return _array;
            }
        } // public t_type[]  array
            
    // ==================== protected thread ==================== //
    protected Thread  _thread = null;
    
    // ==================== protected _started ==================== //
    protected bool  _started = false;

    public t_type[] enumerate ()
        {
        List<t_type> al;
        
        lock (_synch)
            {
            // A null _array means the object has been disposed.
            if (_array == null || (_monopoly && _started))
                {
                throw new c_exception_busy();
                }
                
            // The flag is set before the lock is released, so a second caller in monopoly mode
            // sees the run in progress.
            _started = true;
            } // lock (_synch) ...
            
        al = new List<t_type>();
            
        // The fill runs outside the lock, so the array getter and other callers are not blocked
        // while it works.
        try
            { _fill(al); }
        catch (Exception e)
            {
            // Clears the flag so later calls are not refused, then rethrows with the original
            // exception as the inner one. _array keeps its previous contents.
            lock (_synch)
                _started = false;
            throw new c_exception_error(e);
            }
            
        lock (_synch)
            {
            _started = false;
            // Publishes a new array, so earlier references handed out by array keep their old
            // contents.
            _array = al.ToArray();
            } // lock (_synch) ...
            
        send_event(c_end_args.e_result.ok, _array);
            
        return _array;
        } // public void c_array_maker::enumerate ()

    public t_type[] try_enumerate ()
        {
        List<t_type> al;
        c_end_args.e_result result = c_end_args.e_result.ok;

        lock (_synch)
            {
            // A refused call does not throw. It raises the event with result block and returns the
            // current array unchanged.
            if (_dispather == null || (_monopoly && _started))
                result = c_end_args.e_result.block;
            else
                _started = true;
            } // lock (_synch) ...

        if (result == c_end_args.e_result.block)
            {
            send_event(result, _array);
            return _array;
            }
            
        al = new List<t_type>();

        try
            {
            _fill(al);
            }
        catch
            {
            // With _clear set, the partial list is discarded. If the fill added 3 items and then
            // threw, the array becomes empty with _clear and holds those 3 items without it.
            result = c_end_args.e_result.breaked;
            if (_clear) 
                al.Clear();
            } // catch ...
            
        lock (_synch)
            {
            _started = false;
            _array = al.ToArray();
            } // lock (_synch) ...
            
        send_event(result, _array);
            
        return _array;
        } // public void try_enumerate ()

    public bool begin ()
        {
        lock (_synch)
            {
            // Refuses without starting a thread when disposed or when a monopoly run is active.
            if (_dispather == null || (_monopoly && _started))
                return false;
                
            _started = true;
            } // lock (_synch) ...
            
        try
            {
            // Returns true once the thread has started, not when it finishes. The outcome arrives
            // only through the event.
            _thread = new Thread(proc);
            _thread.Start();
            }
        catch
            {
            return false;
            } // catch
            
        return true;
        } // public bool c_array_maker::begin () 

    protected void  proc ()
        {
        List<t_type> al = new List<t_type>();
        c_end_args.e_result result = c_end_args.e_result.ok;

        try
            { 
            _fill(al); 
            }
        catch
            {
            result = c_end_args.e_result.breaked;
            if (_clear) 
                al.Clear();
            } // catch ...
            
        lock (_synch)
            {
            _started = false;
            _array = al.ToArray();

            // Clearing _thread under the lock means dispose will not interrupt a thread that has
            // already finished.
            _thread = null;
            } // lock (_synch) ...

        // Raised on the worker thread. send_event moves the handlers onto the captured dispatcher.
        send_event(result, _array);
        } // protected void  proc ()

    protected void send_event(c_end_args.e_result result, t_type[] array)
        {
        try
            {
            // Calls handlers directly when there is no dispatcher or the caller is already on its
            // thread. Otherwise Dispatcher.Invoke runs them on that thread and blocks the caller
            // until they return. The empty catch absorbs any handler exception, including the one
            // thrown when no handler is attached.
            if (_dispather == null || _dispather == Dispatcher.CurrentDispatcher)
                _enumeration_end(this, new c_end_args(result, array));
            else
                _dispather.Invoke(_enumeration_end, new object[]{ this, new c_end_args(result, array) } );
            }
        catch
            {
            } // catch
        } // protected void send_event(c_end_args.e_result result, t_type[] array)
        
    public c_array_maker(delegate_fill_array fill, bool clear_if_error, bool monopoly)
        {
        _fill       = fill;
        _clear      = clear_if_error;
        _monopoly   = monopoly;
        // Captures the dispatcher of the constructing thread, so handlers later run on that
        // thread.
        _dispather  = Dispatcher.CurrentDispatcher;
        } // public c_array_maker()
    
    public void  Dispose ()
        {
        dispose(true);
        GC.SuppressFinalize(this);
        } // public void  Dispose ()
    
    protected virtual void  dispose (bool disposing)
        {
        if (disposing)
            {
            lock (_synch)
                {
                if (_thread != null)
                    {
                    // If the worker is blocked in a wait or sleep, Interrupt raises
                    // ThreadInterruptedException there, which proc's catch reports as breaked.
                    _thread.Interrupt();
                    _thread = null;
                    }
                
                // After this, begin returns false, try_enumerate reports block, and enumerate
                // throws c_exception_busy.
                _dispather  = null;
                _array      = null;
                } // lock (_synch) ...
            } // if (disposing)
        } // protected virtual void  dispose (bool disposing)
    
    /// <summary>
    /// dispose(false) does nothing, because all the work sits in the disposing branch.
    /// </summary>
    ~c_array_maker() { dispose(false); }
    
    } // public class c_array_maker : IDisposable
} // namespace  renralio.service
