/*
 * Runs a dialog that uploads a chosen worksheet to a chosen published form and streams progress
 * messages into a log list. Loading fills the sheet combo, then fetches the forms list
 * synchronously and keeps only the published forms. btnDispatch also serves as the cancel button:
 * its Tag decides whether a click starts or cancels an upload. Starting an upload creates a fresh
 * cancellation source, shows the spinner and awaits CommitDispatchData, which posts on a worker
 * thread and sends log messages and its final UI reset back to the UI thread. The click, tab and
 * close handlers share isUploading, the button Tag and the spinner panel.
 */
using SolleVex.Configuration;
using SolleVex.Exceptions;
using SolleVex.Extensions;
using SolleVex.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SolleVex
{
  public partial class frmDispatch : BaseForm
  {
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    private const string BUTTONMAINLABEL = "&Upload";
    /// <summary>
    /// Must equal the Tag the designer gives btnDispatch, or the first click would take the cancel
    /// branch.
    /// </summary>
    private const string BUTTONMAINTAG = "Start";
    /// <summary>
    /// Serves as both the caption and the Tag while an upload runs.
    /// </summary>
    private const string BUTTONCANCELTAG = "Cancel";
    private CanvasDispatchData canvasDispatchData = new CanvasDispatchData();
    private Classes.CanvasDepartment canvasDepartment = new Classes.CanvasDepartment();
    private bool boolReferenceCheckbox;
    /// <summary>
    /// Set when an upload starts. It is cleared by a cancel, by the worker's UI reset, or by the
    /// exception handlers, and the tab handlers and the close check read it.
    /// </summary>
    private bool isUploading;
    /// <summary>
    /// HideSpinner restores pnlSpinner to this location and size.
    /// </summary>
    int panelXHidden = 203;
    int panelYHidden = 231;
    int panelWidthSizeHidden = 76;
    int panelHeightSizeHidden = 42;

    public frmDispatch()
    {
      InitializeComponent();
    }

    private async void btnDispatch_Click(object sender, EventArgs e)
    {
      if (btnDispatch.Tag.ToString() == BUTTONMAINTAG)
      {
        try
        {
          isUploading = true;
          ShowSpinner();
          btnDispatch.Text = BUTTONCANCELTAG;
          btnDispatch.Tag = BUTTONCANCELTAG;
          // A new source per upload, so a token cancelled by an earlier run cannot stop this one.
          Cancellation = new System.Threading.CancellationTokenSource();
          DispatchRequest dispatchRequest = new DispatchRequest();
          DispatchRequestWorksheet dispatchRequestWorksheet = new DispatchRequestWorksheet();
          dispatchRequestWorksheet.WorksheetName = cboWorkSheets.Text;
          dispatchRequestWorksheet.DestinationFormName = cboCanvasForms.Text;
          // The request carries exactly one worksheet, named by the displayed combo texts rather
          // than by bound objects.
          dispatchRequest.Worksheets.Add(dispatchRequestWorksheet);
          string result = await CommitDispatchData(dispatchRequest, Cancellation.Token);
          // The form closes only when the close-after-upload box is checked, and not while an
          // upload started after this one was cancelled runs.
          if (boolReferenceCheckbox && !isUploading)
          {
            if (Cancellation != null)
              Cancellation.Cancel();
            Close();
          }
        }
        catch (CanvasPermissionsException cpex)
        {
          // The worker catches exceptions that the post throws, so these handlers see exceptions
          // raised outside it on this path.
          isUploading = false;
          log.Error(cpex.Message);
          MessageBox.Show(this, cpex.Message, "Permissions Failure", MessageBoxButtons.OK,MessageBoxIcon.Error);
          return;
        }
        catch (CanvasException cex)
        {
          isUploading = false;
          log.Error(cex.Message);
          MessageBox.Show(this, cex.Message, "Dispatch Upload Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }
      }
      else
      {
        // This resets the UI at once without waiting for the worker, whose finally block leaves the
        // UI alone once its upload is cancelled.
        Cancellation.Cancel();
        HideSpinner();
        btnDispatch.Text = BUTTONMAINLABEL;
        btnDispatch.Tag = BUTTONMAINTAG;
        isUploading = false;
        return;
      }
    }

    /// <summary>
    /// Returns whatever PostDispatchData returned, or an empty string when the post threw. If the
    /// token is already cancelled before the worker starts, Task.Run never runs the lambda and the
    /// await throws a cancellation exception instead.
    /// </summary>
    private async System.Threading.Tasks.Task<string> CommitDispatchData(DispatchRequest dispatchRequest, System.Threading.CancellationToken cancelToken)
    {
      string rawData = string.Empty;
      await System.Threading.Tasks.Task.Run
      (
        () =>
        {
          try
          {
            // Progress<T> captures the synchronization context of the thread that creates it.
            // Created here on a pool thread, it captures none, so ProgressChanged runs off the UI
            // thread.
            CanvasApplication.ProgressStatusProgressAsync = new System.Progress<StatusProgressAsync>();
            CanvasApplication.ProgressStatusProgressAsync.ProgressChanged += (s, e) =>
            {
              // BeginInvoke marshals onto the UI thread because LogList, lstMessages and the
              // checkbox are touched here; a closed dialog logs nothing.
              if (IsDisposed)
                return;
              this.BeginInvoke((MethodInvoker)delegate
              {
                // DEBUG entries are kept only while the detail checkbox is ticked; the designer
                // ticks it by default. Entries at other levels are always kept.
                bool addingLog = false;
                if (e.LogMessage.LogLevel == Log.LogLevels.DEBUG)
                {
                  if (checkBoxShowDEBUGLogEntries.Checked)
                  {
                    LogList.Add(e.LogMessage);
                    addingLog = true;
                  }
                }
                else
                {
                  LogList.Add(e.LogMessage);
                  addingLog = true;
                }
                // The list is reloaded only when an entry was added.
                if (addingLog)
                  LoadLogs(lstMessages);
              });
            };
            // Both static properties refer to the same progress object.
            CanvasApplication.IProgressStatusProgressAsync = CanvasApplication.ProgressStatusProgressAsync;
            // canvasDispatchData is a field, so these settings carry over to later uploads.
            canvasDispatchData.IsAsync = true;
            canvasDispatchData.Dialog = this;
            // Runs synchronously on the worker and receives the token, so a cancel reaches the
            // post itself.
            rawData = canvasDispatchData.PostDispatchData(dispatchRequest, cancelToken);
          }       
          catch (CanvasException cex)
          {
            log.Error(cex.Message);
            // Invoke blocks the worker until the message box is dismissed, so the finally reset
            // runs after it. A closed dialog shows nothing.
            if (!IsDisposed)
              this.Invoke((MethodInvoker)delegate { MessageBox.Show(this, cex.Message, "Dispatch Upload Error", MessageBoxButtons.OK, MessageBoxIcon.Error); });
          }
          catch (Exception ex)
          {
            log.Error(ex.Message);
            if (!IsDisposed)
              this.Invoke((MethodInvoker)delegate { MessageBox.Show(this, ex.Message, "Dispatch Upload Error", MessageBoxButtons.OK, MessageBoxIcon.Error); });
          }
          finally
          {
            // This runs on the worker thread, so the button and spinner are reset through the UI
            // thread whether the post succeeds or throws. A cancelled upload leaves them alone: the
            // cancel has reset them, and a new upload may run or the dialog be closed.
            if (!cancelToken.IsCancellationRequested)
              this.BeginInvoke((MethodInvoker)delegate
              {
                HideSpinner();
                btnDispatch.Text = BUTTONMAINLABEL;
                btnDispatch.Tag = BUTTONMAINTAG;
                isUploading = false;
              });
          }
        },
        cancelToken
      );
      // Read only after the worker finishes, so the assignment inside the lambda is visible here.
      return rawData;
    }

    /// <summary>
    /// Cancels any running upload before closing. The null check covers a dialog in which no
    /// cancellation source has been set.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      if (Cancellation != null)
        Cancellation.Cancel();
      Close();
    }

    private void frmDispatch_Load(object sender, EventArgs e)
    {
      pnlSpinner.Visible = false;
      ArrayList alWorkSheets = GetSheetNames();
      const string PUBLISHED = "published";
      cboWorkSheets.DataSource = alWorkSheets;
      CanvasFormsData canvasFormsData = new CanvasFormsData();
      try
      {
        canvasFormsData.IsAsync = false;
        // Called synchronously with a token that is never cancelled, so the dialog blocks until
        // the forms list arrives.
        List<CanvasForm> canvasFormsFromAPI = canvasFormsData.GetAllFormsData(CanvasApplication.Configuration.BaseCanvasAPIURL,
                                                                              CanvasApplication.Configuration.DefaultCredentialSet.Username,
                                                                              CanvasApplication.Configuration.DefaultCredentialSet.Password,
                                                                              new System.Threading.CancellationTokenSource().Token,
                                                                              CanvasApplication.Configuration.DefaultCredentialSet.UseApiKey,
                                                                              CanvasApplication.Configuration.DefaultCredentialSet.ApiKey
                                                                              );
        List<CanvasForm> publishedForms = new List<CanvasForm>();
        // ToLower makes the status match case-insensitive, so "Published" and "PUBLISHED" both
        // pass.
        publishedForms = canvasFormsFromAPI.FindAll(x => x.Status.ToLower() == PUBLISHED);
        publishedForms = publishedForms.DistinctBy(x => x.Name).ToList();
        cboCanvasForms.DataSource = publishedForms;
        // The displayed Name becomes cboCanvasForms.Text, which the click handler sends as
        // DestinationFormName.
        cboCanvasForms.DisplayMember = "Name";
      }
      catch (CanvasPermissionsException cpex)
      {
        // After either error the dialog still opens, with the forms combo left unbound.
        log.Error(cpex.Message);
        MessageBox.Show(this, cpex.Message, "Permissions Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      catch (CanvasException cex)
      {
        log.Error(cex.Message);
        MessageBox.Show(this, cex.Message, "GoCanvas Application Load Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Covers the Configuration page with the panel and centres a 108 by 108 spinner in it. At the
    /// designer's 476 by 155 page size, xCenter is (476 - 108) / 2 = 184 and yCenter is (155 - 108)
    /// / 2 = 23.
    /// </summary>
    private void ShowSpinner()
    {
      int xMargin = 12;
      int yMargin = 8;
      // tbpDispatch.Left and Top are relative to the tab control, while pnlSpinner belongs to the
      // form.
      int startX = tbpDispatch.Left + xMargin;
      int startY = tbpDispatch.Top + yMargin;
      Point pLocation = new Point(startX, startY);
      pnlSpinner.Location = pLocation;
      Size sSize = new Size(tbpDispatch.Width, tbpDispatch.Height);
      pnlSpinner.Size = sSize;
      Size imgSize = new Size(108, 108);
      imgSpinner.Size = imgSize;
      int xCenter = (tbpDispatch.Bounds.Width - imgSpinner.Width) / 2;
      int yCenter = (tbpDispatch.Bounds.Height - imgSpinner.Height) / 2;
      Point imgSpinnerHomePoint = new Point(xCenter, yCenter);
      imgSpinner.Location = imgSpinnerHomePoint;
      pnlSpinner.Visible = true;
    }

    private void HideSpinner()
    {
      pnlSpinner.Location = new Point(panelXHidden, panelYHidden);
      pnlSpinner.Size = new Size(panelWidthSizeHidden, panelHeightSizeHidden);
      pnlSpinner.Visible = false;
    }

    private void tbpDispatch_Enter(object sender, EventArgs e)
    {
      // Shows the spinner again when the user returns to the Configuration page during an upload.
      if (!pnlSpinner.Visible && isUploading)
        pnlSpinner.Visible = true;
    }

    private void tbpDispatchLog_Enter(object sender, EventArgs e)
    {
      // Hides the spinner on the Log page so the message list stays visible while an upload runs.
      if (pnlSpinner.Visible && isUploading)
        pnlSpinner.Visible = false;
    }

    private void checkChangedDispatchClose(object sender, EventArgs e)
    {
      // Kept in a field so the click handler can read the choice after its await.
      if (checkBoxReferenceClose.Checked)
      {
        boolReferenceCheckbox = true;
        return;
      }
      else
      {
        boolReferenceCheckbox = false;
        return;
      }
    }

    /// <summary>
    /// Hides log detail messages checkbox on Configuration tab
    /// </summary>
    private void logEntriesVisible(object sender, EventArgs e)
    {
      // Index 0 is the Configuration page and index 1 is the Log page, as the designer orders
      // them. Any other index leaves the checkbox's visibility unchanged.
      switch (tbcDispatchContainer.SelectedIndex)
      {
        case 0:
          checkBoxShowDEBUGLogEntries.Visible = false;
          break;
        case 1:
          checkBoxShowDEBUGLogEntries.Visible = true;
          break;
      }
    }
  }
}
