/*
 * Builds a fixed path of 329 points by appending hard-coded base coordinates to the shared
 * fusePoints collection, scaling each one by resolutionXMultiplier as it goes. The points are
 * added in path order. The path starts at base (275, 485) and climbs, with y falling one unit per
 * point while x drifts left to about 252. It then turns left along y 250 between x 225 and 186,
 * and descends on the left side to end at (160, 287). The method reads resolutionXMultiplier and
 * fusePoints but creates neither, so both must be ready before it is called.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Drawing;
using System.Windows.Forms;
using IrrKlang;
using XInputDotNetPure;
using System.Media;

namespace FenbeFen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Appends all 329 points in one pass with no loop or branch, and never clears fusePoints,
        /// so any points already in it stay ahead of these and a second call adds the whole path
        /// again after the first. Index order in fusePoints is path order, from the start at base
        /// (275, 485) to the end at (160, 287). Each coordinate is multiplied when its Add runs, so
        /// a later change to resolutionXMultiplier does not rescale points already added. If the
        /// multiplier is zero, every point collapses to (0, 0).
        /// </summary>
        private void provisionPortraitFuse()
        {
            // First and bottom-most point of the right side, base (275, 485); for example, with
            // resolutionXMultiplier at 1.5 it is stored as (412.5, 727.5). Both X and Y are scaled
            // by the same factor, so the path keeps its proportions and only its size changes with
            // the multiplier.
            fusePoints.Add(new System.Windows.Point(275 * resolutionXMultiplier, 485 * resolutionXMultiplier));
            // From here on, y falls by exactly one per point. Each step changes x by at most one,
            // so neighbouring base points touch as an eight-connected pixel chain, and their
            // spacing after scaling equals the multiplier.
            fusePoints.Add(new System.Windows.Point(274 * resolutionXMultiplier, 484 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(274 * resolutionXMultiplier, 483 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(273 * resolutionXMultiplier, 482 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(273 * resolutionXMultiplier, 481 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(273 * resolutionXMultiplier, 480 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(273 * resolutionXMultiplier, 479 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(273 * resolutionXMultiplier, 478 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(273 * resolutionXMultiplier, 477 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(273 * resolutionXMultiplier, 476 * resolutionXMultiplier));
            // From base y 475 up to 457, x slips from 272 to 266 over nineteen points, so this
            // stretch leans left by about one unit for every three units of rise.
            fusePoints.Add(new System.Windows.Point(272 * resolutionXMultiplier, 475 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(272 * resolutionXMultiplier, 474 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(272 * resolutionXMultiplier, 473 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(271 * resolutionXMultiplier, 472 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(271 * resolutionXMultiplier, 471 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(270 * resolutionXMultiplier, 470 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(270 * resolutionXMultiplier, 469 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(270 * resolutionXMultiplier, 468 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(269 * resolutionXMultiplier, 467 * resolutionXMultiplier));
            // Here x drops by one while y drops by one, a single diagonal step inside an otherwise
            // steep run, taking the chain from (269, 467) to (268, 466).
            fusePoints.Add(new System.Windows.Point(268 * resolutionXMultiplier, 466 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(268 * resolutionXMultiplier, 465 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(267 * resolutionXMultiplier, 464 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(267 * resolutionXMultiplier, 463 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(267 * resolutionXMultiplier, 462 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(266 * resolutionXMultiplier, 461 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(266 * resolutionXMultiplier, 460 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(266 * resolutionXMultiplier, 459 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(266 * resolutionXMultiplier, 458 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(266 * resolutionXMultiplier, 457 * resolutionXMultiplier));
            // Eleven points hold x at 265 while y climbs from 456 to 446, the first purely
            // vertical stretch of the right side.
            fusePoints.Add(new System.Windows.Point(265 * resolutionXMultiplier, 456 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(265 * resolutionXMultiplier, 455 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(265 * resolutionXMultiplier, 454 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(265 * resolutionXMultiplier, 453 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(265 * resolutionXMultiplier, 452 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(265 * resolutionXMultiplier, 451 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(265 * resolutionXMultiplier, 450 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(265 * resolutionXMultiplier, 449 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(265 * resolutionXMultiplier, 448 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(265 * resolutionXMultiplier, 447 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(265 * resolutionXMultiplier, 446 * resolutionXMultiplier));
            // From base y 445 to 405, x steps down one column at a time from 264 to 257, staying
            // in each column for four to seven points, a gentle lean toward smaller x across
            // forty-one points.
            fusePoints.Add(new System.Windows.Point(264 * resolutionXMultiplier, 445 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(264 * resolutionXMultiplier, 444 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(264 * resolutionXMultiplier, 443 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(264 * resolutionXMultiplier, 442 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(264 * resolutionXMultiplier, 441 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(264 * resolutionXMultiplier, 440 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(264 * resolutionXMultiplier, 439 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(263 * resolutionXMultiplier, 438 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(263 * resolutionXMultiplier, 437 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(263 * resolutionXMultiplier, 436 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(263 * resolutionXMultiplier, 435 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(263 * resolutionXMultiplier, 434 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(262 * resolutionXMultiplier, 433 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(262 * resolutionXMultiplier, 432 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(262 * resolutionXMultiplier, 431 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(262 * resolutionXMultiplier, 430 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(262 * resolutionXMultiplier, 429 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(261 * resolutionXMultiplier, 428 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(261 * resolutionXMultiplier, 427 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(261 * resolutionXMultiplier, 426 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(260 * resolutionXMultiplier, 425 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(260 * resolutionXMultiplier, 424 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(260 * resolutionXMultiplier, 423 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(260 * resolutionXMultiplier, 422 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(259 * resolutionXMultiplier, 421 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(259 * resolutionXMultiplier, 420 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(259 * resolutionXMultiplier, 419 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(259 * resolutionXMultiplier, 418 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(259 * resolutionXMultiplier, 417 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(259 * resolutionXMultiplier, 416 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(258 * resolutionXMultiplier, 415 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(258 * resolutionXMultiplier, 414 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(258 * resolutionXMultiplier, 413 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(258 * resolutionXMultiplier, 412 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(258 * resolutionXMultiplier, 411 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(257 * resolutionXMultiplier, 410 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(257 * resolutionXMultiplier, 409 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(257 * resolutionXMultiplier, 408 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(257 * resolutionXMultiplier, 407 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(257 * resolutionXMultiplier, 406 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(257 * resolutionXMultiplier, 405 * resolutionXMultiplier));
            // Forty-three points hold x at 256 from base y 404 up to 362, the longest straight
            // vertical run in the path; moving any one of them sideways would put a one-unit jog
            // into an otherwise straight segment.
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 404 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 403 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 402 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 401 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 400 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 399 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 398 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 397 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 396 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 395 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 394 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 393 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 392 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 391 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 390 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 389 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 388 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 387 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 386 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 385 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 384 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 383 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 382 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 381 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 380 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 379 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 378 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 377 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 376 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 375 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 374 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 373 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 372 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 371 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 370 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 369 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 368 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 367 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 366 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 365 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 364 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 363 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 362 * resolutionXMultiplier));
            // From base y 361 to 347, x narrows from 255 to 253, continuing the leftward drift
            // before the next column settles.
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 361 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 360 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 359 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 358 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(254 * resolutionXMultiplier, 357 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(254 * resolutionXMultiplier, 356 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(254 * resolutionXMultiplier, 355 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(254 * resolutionXMultiplier, 354 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 353 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 352 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 351 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 350 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 349 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 348 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 347 * resolutionXMultiplier));
            // Twenty-two points hold x at 252 from base y 346 to 325, the left-most column reached
            // by the climbing side before it bends back toward larger x.
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 346 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 345 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 344 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 343 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 342 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 341 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 340 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 339 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 338 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 337 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 336 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 335 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 334 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 333 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 332 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 331 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 330 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 329 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 328 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 327 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 326 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 325 * resolutionXMultiplier));
            // The chain now swings back right: x rises from 253 to 255 while y continues from 324
            // to 307. Since y keeps falling by one each point, the path still heads toward smaller
            // y during this outward bend.
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 324 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 323 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 322 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 321 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 320 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 319 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 318 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 317 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(254 * resolutionXMultiplier, 316 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(254 * resolutionXMultiplier, 315 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(254 * resolutionXMultiplier, 314 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(254 * resolutionXMultiplier, 313 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(254 * resolutionXMultiplier, 312 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 311 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 310 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 309 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 308 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 307 * resolutionXMultiplier));
            // Eight points at x 256 cover base y 306 to 299, returning to the column used by the
            // long run further down.
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 306 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 305 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 304 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 303 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 302 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 301 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 300 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 299 * resolutionXMultiplier));
            // Four points at x 257 cover base y 298 to 295. With the 253 to 256 run before it and
            // the 256 to 252 run after it, this is the outermost point of a small bulge toward
            // larger x between y 324 and 275.
            fusePoints.Add(new System.Windows.Point(257 * resolutionXMultiplier, 298 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(257 * resolutionXMultiplier, 297 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(257 * resolutionXMultiplier, 296 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(257 * resolutionXMultiplier, 295 * resolutionXMultiplier));
            // After the bulge, x shrinks again from 256 to 252 over base y 294 to 275, and the
            // left-ward lean steepens into the upcoming curve.
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 294 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 293 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 292 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 291 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 290 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 289 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 288 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 287 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 286 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(254 * resolutionXMultiplier, 285 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(254 * resolutionXMultiplier, 284 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(254 * resolutionXMultiplier, 283 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 282 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 281 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 280 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 279 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 278 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 277 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 276 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 275 * resolutionXMultiplier));
            // The corner begins here: from (251, 274) to (237, 254), x falls by one on almost
            // every step while y falls by one on every step, a roughly forty-five-degree diagonal
            // toward smaller x and smaller y.
            fusePoints.Add(new System.Windows.Point(251 * resolutionXMultiplier, 274 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(250 * resolutionXMultiplier, 273 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(250 * resolutionXMultiplier, 272 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(249 * resolutionXMultiplier, 271 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(248 * resolutionXMultiplier, 270 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(248 * resolutionXMultiplier, 269 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(247 * resolutionXMultiplier, 268 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(247 * resolutionXMultiplier, 267 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(246 * resolutionXMultiplier, 266 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(246 * resolutionXMultiplier, 265 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(245 * resolutionXMultiplier, 264 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(244 * resolutionXMultiplier, 263 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(244 * resolutionXMultiplier, 262 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(243 * resolutionXMultiplier, 261 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(242 * resolutionXMultiplier, 260 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(242 * resolutionXMultiplier, 259 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(241 * resolutionXMultiplier, 258 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(240 * resolutionXMultiplier, 257 * resolutionXMultiplier));
            // Three points in a row, (239, 256), (238, 255) and (237, 254), each step one unit on
            // both axes, complete the diagonal at the top-right corner.
            fusePoints.Add(new System.Windows.Point(239 * resolutionXMultiplier, 256 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(238 * resolutionXMultiplier, 255 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(237 * resolutionXMultiplier, 254 * resolutionXMultiplier));
            // Here the rule changes: x now falls by one on every point, and y drops by one only on
            // some of them, going from 254 down to 251, so the curve flattens out from diagonal
            // toward horizontal.
            fusePoints.Add(new System.Windows.Point(236 * resolutionXMultiplier, 254 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(235 * resolutionXMultiplier, 253 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(234 * resolutionXMultiplier, 253 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(233 * resolutionXMultiplier, 253 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(232 * resolutionXMultiplier, 252 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(231 * resolutionXMultiplier, 252 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(230 * resolutionXMultiplier, 252 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(229 * resolutionXMultiplier, 252 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(228 * resolutionXMultiplier, 252 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(227 * resolutionXMultiplier, 251 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(226 * resolutionXMultiplier, 251 * resolutionXMultiplier));
            // Forty points hold y at 250 while x falls from 225 to 186, the straight top edge and
            // the smallest y of the whole path; from here on x, not y, is the coordinate that
            // changes on every step.
            fusePoints.Add(new System.Windows.Point(225 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(224 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(223 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(222 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(221 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(220 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(219 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(218 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(217 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(216 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(215 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(214 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(213 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(212 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(211 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(210 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(209 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(208 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(207 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(206 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(205 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(204 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(203 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(202 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(201 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            // The middle of the top edge; with the multiplier at 2, base (200, 250) becomes (400,
            // 500).
            fusePoints.Add(new System.Windows.Point(200 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(199 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(198 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(197 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(196 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(195 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(194 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(193 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(192 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(191 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(190 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(189 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(188 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(187 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(186 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            // Leaving the top edge, x keeps falling one per point from 185 to 172 while y starts
            // growing again from 251 to 255, mirroring the flattening curve on the right side in
            // reverse.
            fusePoints.Add(new System.Windows.Point(185 * resolutionXMultiplier, 251 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(184 * resolutionXMultiplier, 251 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(183 * resolutionXMultiplier, 251 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(182 * resolutionXMultiplier, 252 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(181 * resolutionXMultiplier, 252 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(180 * resolutionXMultiplier, 252 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(179 * resolutionXMultiplier, 252 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(178 * resolutionXMultiplier, 252 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(177 * resolutionXMultiplier, 253 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(176 * resolutionXMultiplier, 253 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(175 * resolutionXMultiplier, 254 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(174 * resolutionXMultiplier, 254 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(173 * resolutionXMultiplier, 255 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(172 * resolutionXMultiplier, 255 * resolutionXMultiplier));
            // Seven exact diagonal steps, each moving x down one and y up one, from (171, 256) to
            // (165, 262), form the steepest part of the upper-left corner.
            fusePoints.Add(new System.Windows.Point(171 * resolutionXMultiplier, 256 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(170 * resolutionXMultiplier, 257 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(169 * resolutionXMultiplier, 258 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(168 * resolutionXMultiplier, 259 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(167 * resolutionXMultiplier, 260 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(166 * resolutionXMultiplier, 261 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(165 * resolutionXMultiplier, 262 * resolutionXMultiplier));
            // From base y 263 onward, y grows by one on every point and x falls only every two or
            // three points, from 165 to 161, so the chain now runs mainly toward larger y down the
            // left side.
            fusePoints.Add(new System.Windows.Point(165 * resolutionXMultiplier, 263 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(165 * resolutionXMultiplier, 264 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(164 * resolutionXMultiplier, 265 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(164 * resolutionXMultiplier, 266 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(164 * resolutionXMultiplier, 267 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(163 * resolutionXMultiplier, 268 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(163 * resolutionXMultiplier, 269 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(162 * resolutionXMultiplier, 270 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(162 * resolutionXMultiplier, 271 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(162 * resolutionXMultiplier, 272 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(161 * resolutionXMultiplier, 273 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(161 * resolutionXMultiplier, 274 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(161 * resolutionXMultiplier, 275 * resolutionXMultiplier));
            // Twelve final points hold x at 160 from base y 276 to 287. This vertical run on the
            // left side sits 115 base units left of the start at x 275, and its top end is 37 base
            // units below the top edge at y 250.
            fusePoints.Add(new System.Windows.Point(160 * resolutionXMultiplier, 276 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(160 * resolutionXMultiplier, 277 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(160 * resolutionXMultiplier, 278 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(160 * resolutionXMultiplier, 279 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(160 * resolutionXMultiplier, 280 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(160 * resolutionXMultiplier, 281 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(160 * resolutionXMultiplier, 282 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(160 * resolutionXMultiplier, 283 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(160 * resolutionXMultiplier, 284 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(160 * resolutionXMultiplier, 285 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(160 * resolutionXMultiplier, 286 * resolutionXMultiplier));
            // Last point of the path, base (160, 287), the final entry in fusePoints after this
            // call; for example, with resolutionXMultiplier at 1.5 it is stored as (240, 430.5).
            fusePoints.Add(new System.Windows.Point(160 * resolutionXMultiplier, 287 * resolutionXMultiplier));
        }
    }
}
