/*
 * Uploads one local file to a SOAP service as a chain of asynchronous calls. StartUploadAsync
 * opens the upload under the handle, and its completion opens the file and sends the first block.
 * Each AddBlock completion reads the next block of up to 81920 bytes, and a read that returns
 * nothing triggers CompleteAsync. Only one block is in flight at a time, because the next read
 * happens only inside the previous block's completion handler. Cancel just sets a flag that is
 * checked before each read, so it takes effect at the next block boundary. The ending paths detach
 * the three handlers from the client.
 */
using System;
using System.ComponentModel;
using System.IO;
using CymeVik.Silverlight.Client.Core;
using CymeVik.Silverlight.Client.FileUploadServiceReference;

namespace CymeVik.Silverlight.Client.Upload
{
    public class FileUploadSession
    {
        #region Private Fields

        /// <summary>
        /// Size of each block that is read and sent; only the final block can be shorter.
        /// </summary>
        private const int FileUploadBufferSize = 81920;

        /// <summary>
        /// Number of blocks sent so far. It is raised before each AddBlockAsync and reported
        /// through BlockAdded.
        /// </summary>
        private int _blockNumber;

        private readonly FileUploadServiceSoapClient _client;

        private readonly FileInfo _fileInfo;

        private FileStream _fileStream;

        private readonly string _handle;

        /// <summary>
        /// Set by Cancel, by a failed block call or by a failed start. AddChunk checks it before
        /// reading more.
        /// </summary>
        private bool _shouldCancel;

        /// <summary>
        /// Estimated as Length / 81920 + 1. For a 100000-byte file, 100000 / 81920 is 1, so the
        /// total is 2: one block of 81920 bytes and one of 18080.
        /// </summary>
        private int _totalBlocks;

        #endregion

        #region Public Events

        /// <summary>
        /// add/return block number, total blocks respectively
        /// </summary>
        public event EventHandler<BlockAddedEventArgs> BlockAdded;

        /// <summary>
        /// handler called when the file has been cancelled
        /// </summary>
        public event EventHandler<EventArgs> Cancelled;

        /// <summary>
        /// handler called when the file has finished loading
        /// </summary>
        public event EventHandler<EventArgs> Complete;

        /// <summary>
        /// handler for when the file has errored
        /// </summary>
        public event EventHandler<ErrorOccurredEventArgs> Error;

        #endregion

        #region Public Properties

        public string FileId
        {
            get { return _handle.ToString(); }
        }

        public string Handle
        {
            get { return _handle; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the references; nothing is opened or sent until StartUpload.
        /// </summary>
        public FileUploadSession(string handle, FileInfo fileInfo, FileUploadServiceSoapClient client)
        {
            _client = client;
            _handle = handle;
            _fileInfo = fileInfo;
        }

        #endregion

        #region Public Methods

        public void Cancel()
        {
            _shouldCancel = true;
        }

        /// <summary>
        /// initialize uploading file
        /// </summary>
        public void StartUpload()
        {
            // The same three subscriptions are undone by RemoveHandlers when the upload ends.
            _client.AddBlockCompleted += AddBlock_Completed;
            _client.CompleteCompleted += Complete_Completed;
            _client.StartUploadCompleted += StartUploadHandle_Completed;
            _client.StartUploadAsync(_handle, _fileInfo.Name);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// do the upload
        /// </summary>
        private void AddChunk()
        {
            try
            {
                // The cancel path raises Cancelled and detaches the handlers, and it sends nothing
                // more to the service.
                if (_shouldCancel)
                {
                    if (Cancelled != null)
                    {
                        Cancelled(this, EventArgs.Empty);
                    }
                    RemoveHandlers();
                    return;
                }

                var currentBuffer = new byte[FileUploadBufferSize];
                // A read of 0 bytes means the end of the file, which switches to CompleteAsync.
                int bytesRead = _fileStream.Read(currentBuffer, 0, currentBuffer.Length);

                if (bytesRead > 0)
                {
                    // upload a chunk of bytes
                    _blockNumber++;
                    // if the last one is shorter, resize the buffer and send the rest of the bytes
                    if (bytesRead < currentBuffer.Length)
                    {
                        // Trims the final partial block so that only the bytes read are sent. For
                        // example, 18080 bytes read gives an 18080-byte array.
                        Array.Resize(ref currentBuffer, bytesRead);
                    }
                    _client.AddBlockAsync(Handle, currentBuffer);
                }
                else
                {
                    _client.CompleteAsync(Handle);
                }
            }
            catch (Exception exception)
            {
                // A failed read or send closes the stream, detaches the handlers and raises Error
                // instead of continuing the chain.
                if (_fileStream != null)
                {
                    _fileStream.Close();
                }
                RemoveHandlers();
                OnError(exception);
            }
        }

        private void OnError(Exception exception)
        {
            if (Error != null)
            {
                Error(this, new ErrorOccurredEventArgs(exception));
            }
        }

        /// <summary>
        /// remove handlers from FileUploadService
        /// </summary>
        private void RemoveHandlers()
        {
            _client.AddBlockCompleted -= AddBlock_Completed;
            _client.CompleteCompleted -= Complete_Completed;
            _client.StartUploadCompleted -= StartUploadHandle_Completed;
        }

        #endregion

        #region Event Processors

        private void AddBlock_Completed(object sender, AsyncCompletedEventArgs e)
        {
            // A failed block does not stop at once. BlockAdded is still raised with the current
            // counters, and the flag makes the following AddChunk take the cancel path.
            if (BaseUserControl.HandleError(e))
            {
                _shouldCancel = true;
            }

            if (BlockAdded != null)
            {
                BlockAdded(this, new BlockAddedEventArgs(_blockNumber, _totalBlocks));
            }

            AddChunk();
        }

        private void Complete_Completed(object sender, AsyncCompletedEventArgs e)
        {
            // The stream is closed before the outcome is reported. A failed completion is reported
            // as Cancelled, not as Error.
            _fileStream.Close();
            if (BaseUserControl.HandleError(e))
            {
                if (Cancelled != null)
                {
                    Cancelled(this, EventArgs.Empty);
                }
            }
            else if (Complete != null)
            {
                Complete(this, EventArgs.Empty);
            }

            RemoveHandlers();
        }

        private void StartUploadHandle_Completed(object sender, EventArgs e)
        {
            try
            {
                // The file is opened only after the service has acknowledged the start, and the
                // block total is computed once, here.
                _fileStream = _fileInfo.OpenRead();
                _totalBlocks = (int)(_fileInfo.Length / FileUploadBufferSize);
                _totalBlocks++;
                AddChunk();
            }
            catch (Exception exception)
            {
                // Setting the flag stops any later AddChunk from reading. The error is raised
                // before the handlers are detached.
                _shouldCancel = true;
                OnError(exception);
                RemoveHandlers();
            }
        }

        #endregion
    }
}
