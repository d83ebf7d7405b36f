namespace Priority_Queue
{
    /// <summary>
    /// Represents the base class for nodes within a FastPriorityQueue.
    /// </summary>
    public class FastPriorityQueueNode
    {
        /// <summary>
        /// The Priority to insert this node at.  Must be set BEFORE adding a node to the queue (ideally just once, using the constructor).
        /// Should not be manually edited once the node has been enqueued - use queue.UpdatePriority() instead.
        /// </summary>
        public double Priority { get; set; }

        /// <summary>
        /// Represents the order the node was inserted in (lower = earlier).  
        /// Only used when the custom comparer is unable to split ties in priority.
        /// This is set by the FastPriorityQueue class when the node is enqueued.
        /// NOTE: This could overflow if ~4 billion items are enqueued at once, after which
        /// it could become negative, and would need to be reset (by calling ResetNode() for
        /// all enqueued nodes).
        /// </summary>
        public long InsertionIndex { get; set; }

        /// <summary>
        /// The position this node currently lives at within the queue (when enqueued).
        /// This must be kept in sync with whatever array stores the nodes.  It is automatically 
        /// set by the FastPriorityQueue class whenever a node is enqueued, moved, or removed.
        /// </summary>
        public int QueueIndex { get; set; }
    }
}
